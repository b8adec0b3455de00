/*
 * A large enemy that drops in from a random sky spawn, lands with a dust effect, then spins and
 * drifts under random forces. Start places the root and schedules SetNewVelocity every 3 s. Update
 * keeps the fall vertical until the root reaches 0.2 or lower, then pins it to the ground with
 * heavy drag, and calls Move while alive. Damage counts only once DeadLaser has been called four
 * times. Die pays a large reward, spawns an explosion and a health pickup, and scatters the hidden
 * splat balls.
 */
using UnityEngine;

[System.Serializable]
public class AILaserBot : MonoBehaviour
{
	public float speed;
	public float rotationSpeed;
	public float hp;
	public MeshRenderer mesh;
	bool dead;
	bool moving = true;
	public LayerMask mask;
	Transform bulletReceiver;
	
	public ParticleEmitter splatParticle;
	public GameObject splatBatch;
	public GameObject[] splatBalls;
	
	public float changeRotation;
	public float mesh2Velocity;
	float randomRotation;
	public Transform explosion;

	public GameObject combo;
	public GameObject PAndM;

	public float moveTimer;
	Vector3 velocity;
	
	public Transform[] lasers;
	public int nullLasers;
	
	public Rigidbody root;
	
	public Transform dust;
	public bool hitGround;
	
	public Transform health;
	
	int rescans = 1;
	
	public virtual void Start()
	{
        PAndM = GameObject.Find("MoneyCount");

		foreach(GameObject ball in splatBalls){
			// The splat balls stay inactive until Die releases them.
			ball.active = false;
		}

		combo = GameObject.Find("Combo1");

		GameObject[] spawns = GameObject.FindGameObjectsWithTag("SkySpawn");
		GameObject newSpawn = null;
		// Each pass overwrites the pick, so only the last random spawn is used. At least one
		// SkySpawn-tagged object must exist, or indexing the empty array fails.
		for(var i = 0; i < rescans; i++){
			newSpawn = spawns[Random.Range(0, spawns.Length)];
		}
	
	
	
		// A chosen spawn is claimed by deactivating it. If another bot already claimed it, the
		// root keeps its placed position.
		if(newSpawn.active == true){
			root.transform.position = newSpawn.transform.position;
			newSpawn.active = false;
		}
		else
			rescans += 1;
		
		if(splatBatch == null){
			splatBatch = GameObject.Find("SplatBatch");
        }
			
		bulletReceiver = transform.Find("ExtraCollider");
		dead = false;
	
		// velocity stays zero until the first call after 3 s, and SetNewVelocity changes it only
		// after landing.
		InvokeRepeating("SetNewVelocity", 3, 3);
	}
	
	public virtual void Update()
	{
		// While above 0.2 the horizontal velocity is cleared each frame, which keeps the drop
		// straight.
		if(root.transform.position.y > 0.2f){
			Vector3 rootVelocity = root.velocity;
			rootVelocity.x = 0;
			rootVelocity.z = 0;
			root.velocity = rootVelocity;
		}
		else {
			if(!hitGround){
			    // hitGround ensures the dust is spawned only once, on the first frame at or below
			    // 0.2.
			    Instantiate(dust, transform.position, dust.rotation);
			    hitGround = true;
			}
			
			// After landing, drag 12 damps the random forces and the height is clamped to 0 every
			// frame.
			root.drag = 12;
			Vector3 rootPosition = root.transform.position;
			rootPosition.y = 0;
			root.transform.position = rootPosition;
		}
	
		if(!dead){
			if(moving)
				Move();
		}
		
		// The spin angle keeps accumulating every frame, even while dead or not moving, and Move
		// applies it as the yaw.
		changeRotation += rotationSpeed * Time.deltaTime;

	}

	public virtual void Move()
	{
		Vector3 angles = root.transform.eulerAngles;
		angles.y = changeRotation + randomRotation;
		root.transform.eulerAngles = angles;
		// The second assignment zeroes pitch and roll, leaving only the yaw.
		root.transform.eulerAngles = new Vector3(0, root.transform.eulerAngles.y, 0);
        
        Vector3 targetVelocity = velocity * speed * Time.deltaTime;
        // Apply a force that attempts to reach our target velocity
        
        root.AddForce(targetVelocity);          
    }   

	public virtual void SetNewVelocity()
	{
		if(hitGround){
			// These are integer arguments, so each component is a whole number from -4 to 3; the
			// upper bound is exclusive.
			velocity.x = Random.Range(-4,4);
			velocity.z = Random.Range(-4,4);
		}
	}
	
	public virtual void ApplyDamage(float damage)
	{
		Debug.Log("Damaged " + this.gameObject.name);
		// Health drops only while exactly four lasers are down. The zero check runs on every hit,
		// so Die's dead flag prevents a double payout.
		if(nullLasers == 4)
			hp -= damage;
			
		if(hp <= 0)
			Die();
	}
	
	public virtual void Die()
	{
		if(!dead){
			Instantiate(health, transform.position, health.rotation);
            PAndM.SendMessage("IncreaseMoney",2000);
            PAndM.SendMessage("IncreasePoints",2000);
			combo.SendMessage("Increase");
			Vector3 boom;
			boom.x = transform.position.x;
			// The explosion uses the bot's x and z but keeps the prefab's own height.
			boom.y = explosion.position.y;
			boom.z = transform.position.z;
			Instantiate(explosion, boom, explosion.rotation);
			
			foreach(GameObject ball in splatBalls){
				ball.active = true;
				// Each ball is moved to layer 13, detached so it survives the Destroy below, and
				// thrown up at 3–6 with x and z velocity from -5 to 5.
				ball.layer = 13;
				ball.transform.parent = null;
				var upVel = Random.Range(3.0f, 6.0f);
				Vector3 ballVelocity = ball.rigidbody.velocity;
				ballVelocity.y = upVel;
				ball.rigidbody.velocity = ballVelocity;
				var xVel = Random.Range(-5.0f, 5.0f);
				ballVelocity = ball.rigidbody.velocity;
				ballVelocity.x = xVel;
				ball.rigidbody.velocity = ballVelocity;
				var zVel = Random.Range(-5.0f, 5.0f);
				ballVelocity = ball.rigidbody.velocity;
				ballVelocity.z = zVel;
				ball.rigidbody.velocity = ballVelocity;
			}
			// Destroy takes effect at the end of the frame, so setting dead afterwards still
			// guards any further calls this frame.
			Destroy(gameObject);
			dead = true;
		}		
	}
	
	public virtual void DeadLaser()
	{
		nullLasers += 1;
	}

	
}
