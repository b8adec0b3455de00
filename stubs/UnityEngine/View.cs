// Stand-in for Unity's camera, GUI elements, immediate GUI and legacy particles.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.All<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		// The camera looks straight down (-y) whatever its rotation; screen x runs along world +x,
		// screen y along world +z. The view's half-height is orthographicSize and its half-width is
		// that times the aspect 800 / 600.
		const float Aspect = 800f / 600f;

		/// <summary>A ray along -y from the camera's position shifted by the screen point's offset from the centre.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float u = (position.x - Screen.width * 0.5f) / (Screen.height * 0.5f);
			float v = (position.y - Screen.height * 0.5f) / (Screen.height * 0.5f);
			Vector3 eye = transform.position;
			return new Ray(new Vector3(eye.x + u * orthographicSize, eye.y, eye.z + v * orthographicSize), Vector3.down);
		}

		/// <summary>Screen pixels of a world point (y up); z is its depth below the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(Screen.width * 0.5f + (position.x - eye.x) / orthographicSize * Screen.height * 0.5f,
				Screen.height * 0.5f + (position.z - eye.z) / orthographicSize * Screen.height * 0.5f, eye.y - position.y);
		}

		/// <summary>True when the point lies inside the main camera's view rectangle.</summary>
		internal static bool InView(Vector3 position)
		{
			Camera cam = main;
			if (cam == null) return false;
			Vector3 eye = cam.transform.position;
			return Mathf.Abs(position.x - eye.x) <= cam.orthographicSize * Aspect && Mathf.Abs(position.z - eye.z) <= cam.orthographicSize;
		}
	}

	public class GUIElement : Behaviour
	{
		static GUIElement hovered, pressed;

		/// <summary>The element's screen rectangle in pixels, y up.</summary>
		internal virtual Rect ScreenRect() { return new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0, 0); }

		/// <summary>
		/// Unity's mouse events for GUI elements, run at the start of each frame: the topmost
		/// enabled GUITexture under the mouse (highest transform z, later one on ties) gets
		/// OnMouseEnter / OnMouseExit when the element under the mouse changes, OnMouseDown on a
		/// left press, and the pressed one gets OnMouseUp on release if the mouse is still over it.
		/// Messages go only to objects that are still active in the scene.
		/// </summary>
		internal static void ProcessMouse()
		{
			// Destroyed elements (a scene load destroys them all) compare equal to null: forget them.
			if (hovered == null) hovered = null;
			if (pressed == null) pressed = null;
			Vector3 mouse = Input.mousePosition;
			GUIElement top = null;
			foreach (GUITexture t in Host.All<GUITexture>())
				if (t.ScreenRect().Contains(mouse) && (top == null || t.transform.position.z >= top.transform.position.z)) top = t;
			if (!ReferenceEquals(top, hovered))
			{
				GUIElement old = hovered;
				hovered = top;
				if (Live(old)) Host.Deliver(old.gameObject, "OnMouseExit", null, false);
				if (Live(top)) Host.Deliver(top.gameObject, "OnMouseEnter", null, false);
			}
			if (Input.GetMouseButtonDown(0) && Live(hovered))
			{
				pressed = hovered;
				Host.Deliver(pressed.gameObject, "OnMouseDown", null, false);
			}
			if (Input.GetMouseButtonUp(0))
			{
				GUIElement released = pressed;
				pressed = null;
				if (Live(released) && ReferenceEquals(released, hovered)) Host.Deliver(released.gameObject, "OnMouseUp", null, false);
			}
		}

		static bool Live(GUIElement e) { return e != null && e.gameObject.active; }
	}

	public class GUIText : GUIElement
	{
		Material own;
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;

		/// <summary>The text's own material, made on first use.</summary>
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }

		internal override void OnCloned() { own = own == null ? null : new Material(own); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		/// <summary>x, y of the transform as fractions of the screen plus the pixel inset.</summary>
		internal override Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>True on the frame of a left click inside the rect (GUI rects count y from the top).</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector3 mouse = Input.mousePosition;
			return position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float minEmission = 50, maxEmission = 50, minEnergy = 3, maxEnergy = 3;
		public Vector3 localVelocity;
		public int particleCount;

		int burst = -1;

		/// <summary>A one-frame burst of maxEmission particles.</summary>
		public void Emit() { Emit(Mathf.RoundToInt(maxEmission)); }

		/// <summary>A one-frame burst of count particles.</summary>
		public void Emit(int count) { burst = Mathf.Max(burst, Mathf.Max(count, 0)); }

		// How far sideways of the emitter's axis a collider's closest bounds point may lie.
		const float Spread = 1;

		/// <summary>
		/// Once a frame: an enabled emitter that emits (or had Emit called since the last step)
		/// holds maxEmission (or the burst's count) particles and sends OnParticleCollision, with its
		/// GameObject as value, to each object with an enabled collider whose closest bounds point
		/// lies ahead of it within reach (localVelocity length times maxEnergy) and within Spread of
		/// its axis. The axis is the emitter's local velocity turned into the world, i.e. its forward
		/// when localVelocity points along +z. Colliders on the emitter's own object, its ancestors
		/// or its descendants are left alone. An emitter that stops emitting holds no particles.
		/// </summary>
		internal static void Step()
		{
			foreach (ParticleEmitter e in Host.All<ParticleEmitter>())
			{
				if (e == null || !e.enabled) continue;
				bool running = e.emit || e.burst >= 0;
				int count = e.emit ? Mathf.Max(Mathf.RoundToInt(e.maxEmission), e.burst) : e.burst;
				e.burst = -1;
				if (!running) { e.particleCount = 0; continue; }
				e.particleCount = count;
				e.Collide();
			}
		}

		void Collide()
		{
			Transform self = transform;
			Vector3 origin = self.position;
			Vector3 dir = (self.rotation * localVelocity).normalized;
			float reach = localVelocity.magnitude * maxEnergy;
			if (reach <= 0 || dir == Vector3.zero) return;
			var hit = new System.Collections.Generic.List<GameObject>();
			foreach (Collider c in Host.All<Collider>())
			{
				if (c == null || !c.enabled || hit.Contains(c.gameObject)) continue;
				Transform other = c.transform;
				if (other.IsChildOf(self) || self.IsChildOf(other)) continue;
				Vector3 d = c.ClosestPointOnBounds(origin) - origin;
				float along = Vector3.Dot(d, dir);
				if (along < 0 || along > reach || (d - dir * along).magnitude > Spread) continue;
				hit.Add(c.gameObject);
			}
			foreach (GameObject target in hit)
			{
				if (this == null) return;
				if (target != null && target.active) Host.Deliver(target, "OnParticleCollision", gameObject, true);
			}
		}
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}
}
