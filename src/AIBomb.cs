/*
 * An enemy that patrols a waypoint graph, chases the player while it has line of sight, winds up
 * and charges when the player is close and slow, and dies into a flattened splat that stays in the
 * scene. Each frame Update sets the speed from the charging state, pins the height, and then
 * steers with MoveTowards toward either the current waypoint or the target. CanSeeTarget switches
 * between patrol and attack. ApplyDamage at zero health, or touching the target in
 * OnCollisionEnter, starts the Die coroutine, whose dead flag makes the death sequence run once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AIBomb : MonoBehaviour
{
	public Transform target;

	public float speed;
	public float chargeSpeed;
	public float hp;
	public MeshRenderer mesh;
	public Material splat;
	bool dead;
	public float pickNextWaypointDistance = 2.0f;
	
	public bool attacking = false;
	public LayerMask mask;
	public AutoWayPoint curWayPoint;
	bool hasPickedWayPoint = false;
	Vector3 newPosition;
	Transform bulletReceiver;
	float currentSpeed;
	bool charging;
	
	public ParticleEmitter splatParticle;
	public GameObject splatBatch;
	public ParticleEmitter smokeParticle;
	public Transform bitsParticle;
	
	public float timeout = 0.5f;
	/// <summary>
	/// Health recorded in Start, so that the quarter-health check in Update can compare against it.
	/// </summary>
	float startHP;
	/// <summary>
	/// Stays 0 until health first drops below a quarter of startHP, then is rolled once; any value
	/// above 0.3 keeps the bomb in the fast spin at chargeSpeed for the rest of its life.
	/// </summary>
	float random;
	bool setRand;

	public GameObject combo;
	public GameObject PAndM;

    public bool elite = false;
	
	public virtual void Start()
	{
        combo = GameObject.Find("Combo1");
        PAndM = GameObject.Find("MoneyCount");


		if(splatBatch == null)
			splatBatch = GameObject.Find("SplatBatch");
			
		startHP = hp;
			
		bulletReceiver = transform.Find("ExtraCollider");
		
		if(target == null)
           if(GameObject.FindWithTag("Player"))
		        target = GameObject.FindWithTag("Player").transform;
		dead = false;
		
		curWayPoint = AutoWayPoint.FindClosest(transform.position);
	}

	public virtual bool CanSeeTarget()
	{
		RaycastHit hit;
		// True only when the first collider on the mask layers between the two points is the
		// target itself, so anything in between blocks sight. Update calls this only after
		// checking that target is not null.
		return Physics.Linecast(transform.position, target.position, out hit, mask.value) && hit.transform == target;
	}
	
	public virtual void Update()
	{		
		if(charging){
			// The countdown runs only while charging, and speed is 0 during it, so the bomb winds
			// up in place. Leaving the charging state resets the countdown to 0.5.
			timeout -= Time.deltaTime;
			currentSpeed = 0;
		}
		else{
			timeout = 0.5f;
			currentSpeed = speed;
		}
		
		if(target){
			// Charging needs all three conditions: a target Rigidbody slower than 10, a distance
			// under 7 and clear sight.
			if(target.rigidbody.velocity.magnitude < 10 && Vector3.Distance(transform.position, target.position) < 7 && CanSeeTarget())
				charging = true;
			else
				charging = false;
		}
		
		if(!setRand){
			if(hp < startHP/4){
				random = Random.Range(0.0f, 1.0f);
				setRand = true;
			}
		}
			
		
		// With a 0.02 s frame, 0.5 s of charging reaches 0 after 25 frames. The bomb then spins at
		// 800 degrees per second and pushes at chargeSpeed. This overrides the zero speed set
		// above.
		if(timeout <= 0 || random > 0.3f){
			transform.Rotate(0, 800 * Time.deltaTime, 0);
			currentSpeed = chargeSpeed;
		}
		else
			transform.Rotate(0, 400 * Time.deltaTime, 0);
		
		if(!dead){
			// While alive, the height is forced to 0.1 every frame, so forces move the bomb only
			// across the ground.
			var groundHeight = 0.1f;
			Vector3 position = transform.position;
			position.y = groundHeight;
			transform.position = position;
		}
			
		if(!attacking && !dead && curWayPoint){
			var moveTo = curWayPoint.transform.position;
			// Within pickNextWaypointDistance the next waypoint is chosen, but this frame still
			// steers toward the old position held in moveTo.
			if(Vector3.Distance(moveTo,transform.position) < pickNextWaypointDistance)
				curWayPoint = PickNextWaypoint(curWayPoint);
			MoveTowards(moveTo);
		}
		
		if(target){
			if(CanSeeTarget()){
				// attacking changes only when a collider is present. This lets the waypoint block
				// above run only while the target is out of sight.
				if(collider) attacking = true;
				hasPickedWayPoint = false;
			}
			else{
				if(collider) attacking = false;
				// The nearest-waypoint search runs once each time sight is lost; hasPickedWayPoint
				// is cleared again as soon as the target is seen.
				if(!hasPickedWayPoint)
				{
					curWayPoint = AutoWayPoint.FindClosest(transform.position);
					hasPickedWayPoint = true;
				}
			}
			
			if(!dead && attacking == true)
			{
				MoveTowards(target.position);
			}
		}
		
	}
	
	public virtual void MoveTowards(Vector3 position)
	{
        // The offset is flattened and normalised, so the force depends only on currentSpeed and
        // frame time, not on distance. An offset of zero gives no force.
        Vector3 targetVelocity = position - transform.position;
        targetVelocity.y = 0.0f;
        targetVelocity.Normalize();
        
        targetVelocity = targetVelocity * currentSpeed * Time.deltaTime;
        
        // Apply a force that attempts to reach our target velocity
		rigidbody.AddForce (targetVelocity);            
    } 
	
	public virtual void ApplyDamage(float damage)
	{
		hp -= damage;
		
		// Rewards are granted once: the dead check fails after Die has run, because Die sets dead
		// before its first yield. Elite bombs give 25 money and 25 points, others give 15 of each.
		if(hp <= 0 && !dead){
			combo.SendMessage("Increase");

            if (elite == false) {
                PAndM.SendMessage("IncreaseMoney",15);
                PAndM.SendMessage("IncreasePoints",15);
            }
            else {
                PAndM.SendMessage("IncreaseMoney",25);
                PAndM.SendMessage("IncreasePoints",25);
            }

			StartCoroutine(Die());
        }
	}
	
	public virtual IEnumerator Die()
	{
		if(!dead){
			// Removing the extra collider, the Rigidbody and later the SphereCollider stops the
			// corpse from taking hits or moving. The particle emitters are detached so they keep
			// emitting after this object is destroyed.
			Destroy(bulletReceiver.gameObject);
		
			Destroy(GetComponent(typeof(Rigidbody)));
			transform.rotation = Quaternion.identity;
			
			splatParticle.emit = true;
			splatParticle.transform.parent = null;
			smokeParticle.emit = true;
			smokeParticle.transform.parent = null;
			Instantiate(bitsParticle, transform.position, transform.rotation);
			
			audio.Play();
			
			transform.localScale = new Vector3(4,4,4);
			
			mesh.material = splat;
			dead = true;
			
			var random = Random.Range(0, 360);
			var euler = transform.eulerAngles;
			euler.y = random;
			transform.eulerAngles = euler;

			Destroy(GetComponent(typeof(SphereCollider)));

			transform.parent = null;
            // The mesh is marked static and moved under splatBatch at y -0.16, so it stays as a
            // decal after this object is destroyed 0.9 s later.
            mesh.gameObject.isStatic = true;
            mesh.transform.parent = splatBatch.transform;
            mesh.transform.position = new Vector3(transform.position.x, -0.16f, transform.position.z);
			dead = true;
			yield return  new WaitForSeconds(0.9f);
			Destroy(gameObject);
		}
	}
	
	  // Attempt to skip a point so that there is a more direct route.
	  public virtual AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint){
	    // Uses the bomb's own facing, which its constant spin keeps changing. jump starts at -10,
	    // below any dot product of unit vectors (at least -1), so the first connected waypoint
	    // other than the current one always replaces it. A dot of 0.9 then beats one of -0.2. With
	    // no other connected waypoint, the current one is returned.
	    Vector3 directionTowardsTarget = transform.TransformDirection( Vector3.forward );
	    AutoWayPoint closest = currentWaypoint;
	    var jump = -10.0f;
	
	    foreach (AutoWayPoint w in currentWaypoint.connected){
	      Vector3 dirToWaypoint = (w.transform.position - transform.position).normalized;
	      var similarity = Vector3.Dot(dirToWaypoint, directionTowardsTarget);
	
	      if(similarity > jump && w != currentWaypoint){
	        jump = similarity;
	        closest = w;       
	      }
	    }
	 
	    return closest;
	  }
	  
	  public virtual void OnCollisionEnter (Collision collision){
			// Touching the target deals 20 through Hurt and dies without going through
			// ApplyDamage, so no combo or money is awarded.
			if(collision.transform == target){
				target.SendMessage("Hurt",20);
				StartCoroutine(Die());
			}
	  }

	
	
}
