// Stand-in for Unity's physics: rigidbodies, sphere and box colliders, contacts and queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;

		/// <summary>The attached rigidbody's transform if there is one, else the collider's.</summary>
		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				Rigidbody body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag, mass = 1;
		public bool isKinematic, useGravity = true;

		/// <summary>Force added since the last physics step (AddForce, AddExplosionForce).</summary>
		internal Vector3 force;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { this.force += force; }

		/// <summary>
		/// Within the radius, adds a force of explosionForce * (1 - distance/radius) pointing from the
		/// explosion position, lowered by upwardsModifier, to the body. It is a force like AddForce's
		/// (Unity's default mode), so the velocity change is force / mass * Physics.ForceStep.
		/// A radius of 0 or less means no fall-off.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 pos = transform.position;
			float distance = Vector3.Distance(pos, explosionPosition);
			float falloff = 1;
			if (explosionRadius > 0)
			{
				if (distance > explosionRadius) return;
				falloff = 1 - distance / explosionRadius;
			}
			Vector3 direction = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			if (direction == Vector3.zero) direction = Vector3.up;
			AddForce(direction * explosionForce * falloff);
		}
	}

	/// <summary>A collider's world shape: a sphere (radius >= 0) or an axis-aligned box (half size).</summary>
	internal struct Shape
	{
		public Vector3 center, extents;
		public float radius;
		public bool sphere;

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public Vector3 Clamp(Vector3 p)
		{
			Vector3 a = min, b = max;
			return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
		}

		public bool Contains(Vector3 p)
		{
			if (sphere) return (p - center).sqrMagnitude <= radius * radius;
			Vector3 d = p - center;
			return System.Math.Abs(d.x) <= extents.x && System.Math.Abs(d.y) <= extents.y && System.Math.Abs(d.z) <= extents.z;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The rigidbody on this object or its nearest ancestor.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.rigidbody;
					if (body != null) return body;
				}
				return null;
			}
		}

		/// <summary>The closest point of the axis-aligned bounds to position (position itself when inside).</summary>
		public virtual Vector3 ClosestPointOnBounds(Vector3 position) { return GetShape().Clamp(position); }

		/// <summary>A plain Collider is a point at the transform.</summary>
		internal virtual Shape GetShape() { return new Shape { center = transform.position }; }

		internal static Vector3 Abs(Vector3 v) { return new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z)); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		/// <summary>Radius scaled by the largest component of lossyScale.</summary>
		internal override Shape GetShape()
		{
			Vector3 s = Abs(transform.lossyScale);
			float r = System.Math.Abs(radius) * System.Math.Max(s.x, System.Math.Max(s.y, s.z));
			return new Shape { sphere = true, center = transform.TransformPoint(center), radius = r, extents = new Vector3(r, r, r) };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		/// <summary>Size scaled by lossyScale, axis-aligned: the object's rotation is ignored.</summary>
		internal override Shape GetShape()
		{
			return new Shape { center = transform.TransformPoint(center), extents = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f };
		}
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;

		/// <summary>
		/// Force scaling. Unity's AddForce (ForceMode.Force) gives dv = F / mass * fixedDeltaTime (0.02 s);
		/// the scripts call AddForce(dir * speed * Time.deltaTime) every frame, so in Unity the
		/// acceleration is speed * 0.02 / mass whatever the frame rate. Here the force added during a
		/// frame is applied at that frame's step as dv = F / mass * 0.02, which gives the same
		/// acceleration: with drag d the top speed is speed * 0.02 / (mass * d), e.g. moveSpeed 2500,
		/// mass 1, drag 8: about 6 units per second.
		/// </summary>
		internal const float ForceStep = 0.02f;

		/// <summary>Solid colliders closer than this count as touching (OnCollisionStay goes on at rest).</summary>
		const float ContactSkin = 0.01f;

		sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) x, (Collider, Collider) y)
			{
				return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)
					|| ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);
			}

			public int GetHashCode((Collider, Collider) p)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
			}
		}

		static readonly PairComparer pairComparer = new PairComparer();

		/// <summary>Pairs in contact after the last step; the value says whether it was a trigger contact.</summary>
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>(pairComparer);

		internal static void ResetState() { contacts = new Dictionary<(Collider, Collider), bool>(pairComparer); }

		/// <summary>The project's layer collision matrix: pairs of layers that pass through each other.</summary>
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var key = (System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		static bool Ignored(Collider a, Collider b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return ignoredLayers.Contains((System.Math.Min(la, lb), System.Math.Max(la, lb)));
		}

		/// <summary>Colliders that take part: on active scene objects, enabled, not destroyed.</summary>
		static List<Collider> Colliders()
		{
			List<Collider> list = Host.All<Collider>();
			list.RemoveAll(c => !c.enabled);
			return list;
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		static bool Dynamic(Rigidbody body) { return (object)body != null && !body.destroyed && !body.isKinematic; }

		/// <summary>
		/// One step: integrate the non-kinematic bodies (gravity, forces, drag, motion), then find the
		/// overlapping pairs, push solid overlaps apart and send the contact messages.
		/// </summary>
		internal static void Simulate(float deltaTime)
		{
			if (deltaTime <= 0) return;
			List<Collider> colliders = Colliders();
			var owners = new Rigidbody[colliders.Count];
			for (int i = 0; i < owners.Length; i++) owners[i] = colliders[i].attachedRigidbody;
			foreach (Rigidbody body in Host.All<Rigidbody>())
			{
				if (body.isKinematic) { body.force = Vector3.zero; continue; }
				Vector3 v = body.velocity;
				if (body.useGravity) v += gravity * deltaTime;
				if (body.mass > 0) v += body.force * (ForceStep / body.mass);
				body.force = Vector3.zero;
				v *= 1 / (1 + System.Math.Max(0, body.drag) * deltaTime);
				body.velocity = v;
				Vector3 move = Sweep(body, v * deltaTime, colliders, owners);
				if (move != Vector3.zero) body.transform.position += move;
			}
			Contacts(colliders, owners);
		}

		/// <summary>
		/// Keeps a fast body from passing through a solid collider within one step: a ray from the
		/// centre of each of its solid colliders, along the motion, stops it at the first surface.
		/// Only motion longer than the collider's half size along the motion is checked.
		/// </summary>
		static Vector3 Sweep(Rigidbody body, Vector3 move, List<Collider> colliders, Rigidbody[] owners)
		{
			float length = move.magnitude;
			if (length < 1e-6f) return move;
			Vector3 dir = move / length;
			float allowed = length;
			for (int i = 0; i < owners.Length; i++)
			{
				Collider own = colliders[i];
				if (own.isTrigger || !ReferenceEquals(owners[i], body)) continue;
				Shape s = own.GetShape();
				float reach = s.sphere ? s.radius : Vector3.Dot(s.extents, Collider.Abs(dir));
				if (length <= reach) continue;
				var others = new List<Collider>();
				for (int j = 0; j < owners.Length; j++)
					if (!colliders[j].isTrigger && !ReferenceEquals(owners[j], body) && !Ignored(own, colliders[j])) others.Add(colliders[j]);
				if (Cast(s.center, dir, allowed + reach, ~0, others, out RaycastHit hit))
					allowed = System.Math.Max(0, System.Math.Min(allowed, hit.distance - reach));
			}
			return dir * allowed;
		}

		/// <summary>
		/// Overlap of two shapes. normal points from b towards a (the way to push a out), depth is
		/// the penetration (negative: apart by that much). False when apart by more than skin.
		/// </summary>
		static bool Overlap(Shape a, Shape b, float skin, out Vector3 normal, out float depth)
		{
			normal = Vector3.up;
			depth = 0;
			if (a.sphere && b.sphere)
			{
				Vector3 d = a.center - b.center;
				float distance = d.magnitude;
				depth = a.radius + b.radius - distance;
				if (distance > 1e-6f) normal = d / distance;
			}
			else if (a.sphere || b.sphere)
			{
				Shape sphere = a.sphere ? a : b, box = a.sphere ? b : a;
				Vector3 p = box.Clamp(sphere.center);
				Vector3 d = sphere.center - p;
				float distance = d.magnitude;
				if (distance > 1e-6f)
				{
					depth = sphere.radius - distance;
					normal = d / distance;
				}
				else
				{
					// The sphere's centre is inside the box: out through the nearest face.
					depth = float.MaxValue;
					for (int i = 0; i < 3; i++)
					{
						float up = box.max[i] - sphere.center[i], down = sphere.center[i] - box.min[i];
						float exit = System.Math.Min(up, down);
						if (exit + sphere.radius < depth)
						{
							depth = exit + sphere.radius;
							normal = Vector3.zero;
							normal[i] = up <= down ? 1 : -1;
						}
					}
				}
				if (!a.sphere) normal = -normal;
			}
			else
			{
				Vector3 d = a.center - b.center;
				depth = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float overlap = a.extents[i] + b.extents[i] - System.Math.Abs(d[i]);
					if (overlap < depth)
					{
						depth = overlap;
						normal = Vector3.zero;
						normal[i] = d[i] >= 0 ? 1 : -1;
					}
				}
			}
			return depth >= -skin;
		}

		/// <summary>
		/// Pairs with at least one rigidbody and not on the same rigidbody. A trigger on either side:
		/// OnTriggerEnter(other collider) once on entering. Otherwise (at least one non-kinematic
		/// body): the non-kinematic bodies are pushed out (split between two), lose their velocity
		/// into the contact, and get OnCollisionEnter on the first step, OnCollisionStay later.
		/// Each side's message goes to the collider's object and, if different, its rigidbody's.
		/// </summary>
		static void Contacts(List<Collider> colliders, Rigidbody[] bodies)
		{
			var current = new Dictionary<(Collider, Collider), bool>(pairComparer);
			var messages = new List<(GameObject target, string name, object value)>();
			int n = colliders.Count;
			var shapes = new Shape[n];
			for (int i = 0; i < n; i++) shapes[i] = colliders[i].GetShape();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((object)ra == null && (object)rb == null || ReferenceEquals(ra, rb)) continue;
					Collider a = colliders[i], b = colliders[j];
					if (Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = Dynamic(ra), dynB = Dynamic(rb);
					if (!trigger && !dynA && !dynB) continue;
					float skin = trigger ? 0 : ContactSkin;
					if (Apart(shapes[i], shapes[j], skin) || !Overlap(shapes[i], shapes[j], skin, out Vector3 normal, out float depth)) continue;
					var key = (a, b);
					bool known = contacts.TryGetValue(key, out bool wasTrigger) && wasTrigger == trigger;
					current[key] = trigger;
					if (trigger)
					{
						if (known) continue;
						Notify(messages, a, ra, "OnTriggerEnter", b);
						Notify(messages, b, rb, "OnTriggerEnter", a);
						continue;
					}
					Vector3 va = (object)ra != null ? ra.velocity : Vector3.zero;
					Vector3 vb = (object)rb != null ? rb.velocity : Vector3.zero;
					if (depth > 0)
					{
						float shareA = dynA && dynB ? 0.5f : dynA ? 1 : 0;
						if (dynA) { ra.transform.position += normal * (depth * shareA); Refresh(ra, colliders, bodies, shapes); }
						if (dynB) { rb.transform.position -= normal * (depth * (1 - shareA)); Refresh(rb, colliders, bodies, shapes); }
					}
					if (dynA && Vector3.Dot(va, normal) < 0) ra.velocity = va - normal * Vector3.Dot(va, normal);
					if (dynB && Vector3.Dot(vb, normal) > 0) rb.velocity = vb - normal * Vector3.Dot(vb, normal);
					string name = known ? "OnCollisionStay" : "OnCollisionEnter";
					Notify(messages, a, ra, name, new Collision { collider = b, relativeVelocity = va - vb });
					Notify(messages, b, rb, name, new Collision { collider = a, relativeVelocity = vb - va });
				}
			}
			contacts = current;
			foreach (var m in messages)
				if (m.target.active) Host.Deliver(m.target, m.name, m.value, true);
		}

		/// <summary>Whether the bounds of two shapes are apart by more than skin on some axis.</summary>
		static bool Apart(Shape a, Shape b, float skin)
		{
			Vector3 d = Collider.Abs(a.center - b.center), e = a.extents + b.extents;
			return d.x > e.x + skin || d.y > e.y + skin || d.z > e.z + skin;
		}

		static void Refresh(Rigidbody body, List<Collider> colliders, Rigidbody[] bodies, Shape[] shapes)
		{
			for (int k = 0; k < shapes.Length; k++)
				if (ReferenceEquals(bodies[k], body)) shapes[k] = colliders[k].GetShape();
		}

		static void Notify(List<(GameObject, string, object)> messages, Collider c, Rigidbody body, string name, object value)
		{
			messages.Add((c.gameObject, name, value));
			if ((object)body != null && !ReferenceEquals(body.gameObject, c.gameObject)) messages.Add((body.gameObject, name, value));
		}

		/// <summary>
		/// Nearest hit along a ray (direction normalised) up to maxDistance, among colliders in the
		/// mask; colliders that contain the origin are skipped. Triggers are hit.
		/// </summary>
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, List<Collider> colliders, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in colliders)
			{
				if (!InMask(c, layerMask)) continue;
				Shape s = c.GetShape();
				if (s.Contains(origin)) continue;
				if (!Intersect(s, origin, direction, out float t, out Vector3 normal) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { point = origin + direction * t, normal = normal, distance = t, collider = c };
			}
			return found;
		}

		/// <summary>Ray against a shape whose inside does not hold the origin: entry distance and normal.</summary>
		static bool Intersect(Shape s, Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			if (s.sphere)
			{
				Vector3 m = origin - s.center;
				float b = Vector3.Dot(m, direction), c = m.sqrMagnitude - s.radius * s.radius;
				if (c > 0 && b > 0) return false;
				float disc = b * b - c;
				if (disc < 0) return false;
				t = System.Math.Max(0, -b - (float)System.Math.Sqrt(disc));
				normal = s.radius > 0 ? (origin + direction * t - s.center) / s.radius : -direction;
				return true;
			}
			Vector3 lo = s.min, hi = s.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(direction[i]) < 1e-8f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / direction[i], t2 = (hi[i] - origin[i]) / direction[i];
				if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = direction[i] > 0 ? -1 : 1; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			t = tmin;
			normal[axis] = sign;
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

		/// <summary>Nearest collider in the mask along the ray, triggers included, skipping any that contains the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero || !(distance >= 0)) return false;
			return Cast(origin, dir, distance, layerMask, Colliders(), out hitInfo);
		}

		/// <summary>First collider in the mask along start..end, never one that contains start.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = end - start;
			float length = d.magnitude;
			if (length < 1e-6f) return false;
			return Cast(start, d / length, length, layerMask, Colliders(), out hitInfo);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, DefaultRaycastLayers); }

		/// <summary>Every collider in the mask whose shape comes within radius of position, triggers included.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				Shape s = c.GetShape();
				float reach = s.sphere ? radius + s.radius : radius;
				Vector3 nearest = s.sphere ? s.center : s.Clamp(position);
				if ((nearest - position).sqrMagnitude <= reach * reach) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
