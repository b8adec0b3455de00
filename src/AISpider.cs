/*
 * Drives a ground enemy that heads for the player while a linecast reaches them and otherwise
 * follows a chain of waypoints, pushing its rigidbody with a force along its facing. Update picks
 * moveToPosition from the current waypoint or the target, and MoveTowards turns toward it and
 * pushes. Slow and the slowTime countdown cut speed to a third for about five seconds. ApplyDamage
 * pays out through the MoneyCount object and starts Die, which turns the spider into a flat,
 * randomly rotated splat and destroys it ten seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class AISpider : MonoBehaviour
{
	public Transform target;

	public float speed;

	public float hp;

	public MeshRenderer mesh;

	public Material splat;

	private bool dead;

	/// <summary>
	/// Distance under which the current waypoint counts as reached and the next one is picked.
	/// </summary>
	public float pickNextWaypointDistance = 2f;

	public bool attacking;

	public LayerMask mask;

	public AutoWayPoint curWayPoint;

	private bool hasPickedWayPoint;

	private Vector3 newPosition;

	private Transform bulletReceiver;

	public ParticleEmitter splatParticle;

	public ParticleEmitter fire;

	public GameObject splatBatch;

	public GameObject[] splatBalls;

	private Transform previousBlockedObject;

	public Transform curBlockedObject;

	private int timesLinecastCalled;

	private float slowTime;

	/// <summary>
	/// Speed as set when Start runs; Update restores it once slowTime runs out.
	/// </summary>
	private float fullSpeed;

	public GameObject combo;

	public GameObject PAndM;

	public bool elite;

	private Vector3 moveToPosition;

	private Vector3 direction;

	/// <summary>
	/// Starting far in the past lets the first contact hurt the player at once: at Time.time 0 the
	/// test 0 &lt;= -9.5 fails, so damage goes through.
	/// </summary>
	private float lastShot = -10f;

	public virtual void Start()
	{
		fullSpeed = speed;
		// Die and ApplyDamage send messages to these objects, so Start must run before the first
		// kill.
		combo = GameObject.Find("Combo1");
		PAndM = GameObject.Find("MoneyCount");
		if (splatBatch == null)
		{
			splatBatch = GameObject.Find("SplatBatch");
		}
		// Child collider that Die destroys along with the rigidbody and sphere collider.
		bulletReceiver = transform.Find("ExtraCollider");
		if (target == null && GameObject.FindWithTag("Player"))
		{
			target = GameObject.FindWithTag("Player").transform;
		}
		dead = false;
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
	}

	public virtual bool CanSeeTarget()
	{
		RaycastHit hitInfo;
		// True only when the first collider hit on the mask is the target itself; anything in
		// between blocks sight. Update calls it only after checking that target is set.
		return Physics.Linecast(transform.position, target.position, out hitInfo, mask.value) && hitInfo.transform == target;
	}

	public virtual void Update()
	{
		// Movement runs first, so it uses the moveToPosition and speed left over from the previous
		// frame. A dead spider keeps the splat's yaw.
		if (!dead) MoveTowards();
		// Example: after Slow sets 5 seconds with fullSpeed 9, speed stays 3 until the countdown
		// passes zero, then returns to 9.
		slowTime -= Time.deltaTime;
		if (slowTime <= 0f)
		{
			speed = fullSpeed;
		}
		else
		{
			speed = fullSpeed / 3f;
		}
		if (!dead)
		{
			Vector3 position = transform.position;
			// Height is pinned to 0.1 every frame while alive, so forces only move the spider
			// across the ground.
			position.y = 0.1f;
			transform.position = position;
		}
		if (curWayPoint && !attacking && !dead)
		{
			Vector3 position2 = curWayPoint.transform.position;
			// position2 was read before the switch, so this frame still aims at the reached
			// waypoint and the new one takes effect next frame.
			if (Vector3.Distance(position2, transform.position) < pickNextWaypointDistance)
			{
				curWayPoint = PickNextWaypoint(curWayPoint);
			}
			moveToPosition = position2;
		}
		if (!target)
		{
			return;
		}
		// A visible target makes the collider solid so OnCollisionStay can damage the player. Out
		// of sight, the collider becomes a trigger.
		if (CanSeeTarget())
		{
			if (collider)
			{
				collider.isTrigger = false;
			}
			attacking = true;
			hasPickedWayPoint = false;
		}
		else
		{
			if (collider)
			{
				collider.isTrigger = true;
			}
			attacking = false;
			// The flag limits the search for the closest waypoint to once per loss of sight, not
			// once per frame; regaining sight clears it.
			if (!hasPickedWayPoint)
			{
				curWayPoint = AutoWayPoint.FindClosest(transform.position);
				hasPickedWayPoint = true;
			}
		}
		if (!dead && attacking)
		{
			moveToPosition = target.transform.position;
		}
	}

	public virtual void MoveTowards()
	{
		direction = moveToPosition - transform.position;
		direction.y = 0;
		transform.rotation = Quaternion.LookRotation(direction);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		direction.Normalize();
		// The push runs along the facing, scaled by speed and frame time: speed 300 at 0.02 s
		// gives a force of 6.
		direction = forward * speed * Time.deltaTime;
		if (rigidbody)
		{
			rigidbody.AddForce(direction);
		}
	}

	public virtual void ApplyDamage(float damage)
	{
		hp -= damage;
		// A kill pays 10 money and 10 points for an elite spider, and 5 of each otherwise, once.
		if (!(hp > 0f) && !dead)
		{
			if (elite)
			{
				PAndM.SendMessage("IncreaseMoney", 10);
				PAndM.SendMessage("IncreasePoints", 10);
			}
			else
			{
				PAndM.SendMessage("IncreaseMoney", 5);
				PAndM.SendMessage("IncreasePoints", 5);
			}
			StartCoroutine(Die());
		}
	}

	public virtual System.Collections.IEnumerator Die()
	{
		// The dead guard makes any further Die call a no-op.
		if (!dead)
		{
			combo.SendMessage("Increase");
			UnityEngine.Object.Destroy(fire.gameObject);
			UnityEngine.Object.Destroy(bulletReceiver.gameObject);
			UnityEngine.Object.Destroy(GetComponent(typeof(Rigidbody)));
			transform.rotation = Quaternion.identity;
			splatParticle.emit = true;
			// Unparenting lets the particle emitter stay in the world as the spider object is
			// restyled.
			splatParticle.transform.parent = null;
			audio.Play();
			UnityEngine.Object.Destroy(GetComponent(typeof(SphereCollider)));
			transform.localScale = new Vector3(6f, 6f, 6f);
			mesh.material = splat;
			int angle = UnityEngine.Random.Range(0, 360);
			Vector3 meshAngles = mesh.transform.eulerAngles;
			meshAngles.y = angle;
			mesh.transform.eulerAngles = meshAngles;
			// The splat mesh sits just below ground level at the spider's x and z.
			mesh.transform.position = new Vector3(transform.position.x, -0.155f, transform.position.z);
			transform.parent = null;
			int ownAngle = UnityEngine.Random.Range(0, 360);
			Vector3 ownAngles = transform.eulerAngles;
			ownAngles.y = ownAngle;
			transform.eulerAngles = ownAngles;
			gameObject.isStatic = true;
			dead = true;
			// The splat stays for ten seconds before the whole object is destroyed.
			yield return new WaitForSeconds(10f);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Slow()
	{
		slowTime = 5f;
		// Speed drops at once; from the next Update on it is held at fullSpeed / 3 until slowTime
		// expires.
		speed /= 3f;
	}

	/// <summary>
	/// Picks the connected waypoint most in line with the spider's facing (largest dot product),
	/// among those under the same root as the last object blocking the view of the target. Returns
	/// the current waypoint if none qualifies, as when no blocker has been recorded yet.
	/// </summary>
	public virtual AutoWayPoint PickNextWaypoint(AutoWayPoint currentWaypoint)
	{
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		AutoWayPoint returningWaypoint = currentWaypoint;
		float bestDot = -10f;
		foreach (AutoWayPoint nextWaypoint in currentWaypoint.connected)
		{
			Vector3 dir = Vector3.Normalize(nextWaypoint.transform.position - transform.position);
			float dirDot = Vector3.Dot(dir, forward);
			RaycastHit hitInfo;
			// Each pass refreshes curBlockedObject with whatever first blocks the line to the
			// target; a clear view leaves the earlier blocker in place.
			if (target && Physics.Linecast(transform.position, target.position, out hitInfo, mask.value) && hitInfo.transform != target)
			{
				curBlockedObject = hitInfo.transform;
			}
			timesLinecastCalled++;
			// A candidate is skipped unless it beats the best dot so far, differs from the current
			// waypoint, and shares its root with the recorded blocker.
			if (!(dirDot > bestDot) || !(nextWaypoint != currentWaypoint) || !curBlockedObject || !(nextWaypoint.transform.root == curBlockedObject.root))
			{
				continue;
			}
			bestDot = dirDot;
			returningWaypoint = nextWaypoint;
		}
		return returningWaypoint;
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if (collision.transform == target)
		{
			DamagePlayer();
		}
	}

	public virtual void DamagePlayer()
	{
		// Contact damage of 5 is dealt at most once every half second.
		if (!(Time.time <= 0.5f + lastShot))
		{
			target.transform.SendMessage("Hurt", 5);
			lastShot = Time.time;
		}
	}
}
