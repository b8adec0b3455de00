/*
 * A slime enemy that follows a waypoint graph until it has a clear line to the player, then pushes
 * toward the player and hurts it on contact. Start finds the player, the money and combo objects,
 * and the nearest AutoWayPoint. Each frame, Update uses CanSeeTarget to switch between following
 * waypoints and chasing, and sets the collider's trigger mode to match. ApplyDamage only lowers
 * hp, and Update starts the Die coroutine once hp reaches zero. Slimes may be chained by hinge
 * joints, and both damage and death look along that chain.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class AISlime : MonoBehaviour
{
    public Transform target;
    public float speed;
    public float hp;
    public MeshRenderer mesh;
    public Material splat;
    private bool dead;
    public float pickNextWaypointDistance;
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
    private float fullSpeed;
    public GameObject combo;
    public GameObject PAndM;
    public bool elite;
    public Transform blood;
    private float lastShot;

    public AISlime()
    {
        // A waypoint counts as reached within 2 units.
        this.pickNextWaypointDistance = 2f;
        // Starting at -10 lets the first contact hurt at once, since Time.time is never below
        // -9.5.
        this.lastShot = -10f;
    }

    public virtual void Start()
    {
        this.PAndM = GameObject.Find("MoneyCount");
        this.combo = GameObject.Find("Combo1");
        // Update rebuilds speed from fullSpeed every frame, so the inspector value set before
        // Start is the base speed.
        this.fullSpeed = this.speed;
        if (null == this.splatBatch)
        {
            this.splatBatch = GameObject.Find("SplatBatch");
        }
        this.bulletReceiver = this.transform.Find("ExtraCollider");
        if (null == this.target
            && GameObject.FindWithTag("Player") != null)
        {
            this.target = GameObject.FindWithTag("Player").transform;
        }
        this.dead = false;
        this.curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
    }

    public virtual bool CanSeeTarget()
    {
        RaycastHit hit;
        // True only when the first collider on the mask's layers between the two points is the
        // target itself, so the target's layer must be in mask.
        return Physics.Linecast(this.transform.position, this.target.position, out hit, this.mask.value) && hit.transform == this.target;
    }

    public virtual void Update()
    {
        // Die sets dead before its first yield, so the coroutine starts only once.
        if (!(this.hp > 0) && !this.dead)
        {
            this.StartCoroutine_Auto(this.Die());
        }
        // While slowTime is positive, speed is a third of fullSpeed. For example, 9 becomes 3 for
        // the 5 seconds that Slow sets.
        this.slowTime -= Time.deltaTime;
        if (!(this.slowTime <= 0))
        {
            this.speed = this.fullSpeed / 3;
        }
        else
        {
            this.speed = this.fullSpeed;
        }
        if (!this.dead)
        {
            Vector3 p;
            p = this.transform.position;
            p.y = 0.1f;
            this.transform.position = p;
        }
        if (!this.attacking && this.dead == false && this.curWayPoint)
        {
            Vector3 position;
            // The position is read before the switch, so this frame still steers toward the
            // reached waypoint and the next frame steers toward the new one.
            position = this.curWayPoint.transform.position;
            if (Vector3.Distance(position, this.transform.position) < this.pickNextWaypointDistance)
            {
                this.curWayPoint = this.PickNextWaypoint(this.curWayPoint);
            }
            this.MoveTowards(position);
        }
        if (this.target)
        {
            if (this.CanSeeTarget())
            {
                // Solid while chasing, so collisions with the player register. It becomes a
                // trigger again when sight is lost.
                if (this.collider)
                {
                    this.collider.isTrigger = false;
                }
                this.attacking = true;
                this.hasPickedWayPoint = false;
            }
            else
            {
                if (this.collider)
                {
                    this.collider.isTrigger = true;
                }
                this.attacking = false;
                // Snaps back to the closest waypoint once for each loss of sight.
                // hasPickedWayPoint is cleared whenever the target is seen again.
                if (!this.hasPickedWayPoint)
                {
                    this.curWayPoint = AutoWayPoint.FindClosest(this.transform.position);
                    this.hasPickedWayPoint = true;
                }
            }
            if (!this.dead && this.attacking)
            {
                this.MoveTowards(this.target.position);
            }
        }
    }

    public virtual void MoveTowards(Vector3 position)
    {
        Vector3 o;
        o = position - this.transform.position;
        o.y = 0;
        // Turns by a Slerp fraction of 15 × deltaTime, about 0.25 at 60 fps. The force below
        // follows the new forward rather than pointing straight at the position.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(o), 15 * Time.deltaTime);
        this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
        Vector3 v;
        v = this.transform.TransformDirection(Vector3.forward);
        o = v * this.speed * Time.deltaTime;
        this.rigidbody.AddForce(o);
    }

    public virtual void ApplyDamage(float damage)
    {
        if (this.hingeJoint)
        {
            // Looks two links along the chain, so the connected body is expected to carry its own
            // HingeJoint. With no second link the slime takes full damage. With one, a non-elite
            // takes a tenth (30 becomes 3) and spawns blood, and an elite takes none.
            if (!this.hingeJoint.connectedBody.hingeJoint.connectedBody)
            {
                this.hp -= damage;
            }
            else
            {
                if (!this.elite)
                {
                    this.hp -= damage / 10;
                    UnityEngine.Object.Instantiate(this.blood, this.transform.position, this.transform.rotation);
                }
            }
        }
        else
        {
            this.hp -= damage;
        }
    }

    public virtual IEnumerator Die()
    {
        // Money and points are sent only by the first Die, whether damage or a neighbour starts it.
        if (!this.dead && this.elite == true)
        {
            // Elite slimes pay 25 money and points, others 15.
            this.PAndM.SendMessage("IncreaseMoney", 25);
            this.PAndM.SendMessage("IncreasePoints", 25);
        }
        else if (!this.dead)
        {
            this.PAndM.SendMessage("IncreaseMoney", 15);
            this.PAndM.SendMessage("IncreasePoints", 15);
        }
        if (!this.dead)
        {
            this.combo.SendMessage("Increase");
            this.dead = true;
            // A non-elite slime passes Die two links down the chain, where the same logic runs
            // again. The directly connected body is destroyed below instead.
            if (this.hingeJoint && this.hingeJoint.connectedBody.hingeJoint.connectedBody
                && this.elite == false)
            {
                this.hingeJoint.connectedBody.hingeJoint.connectedBody.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
            }
            if (this.fire)
            {
                UnityEngine.Object.Destroy(this.fire.gameObject);
            }
            if (this.hingeJoint) UnityEngine.Object.Destroy(this.hingeJoint.connectedBody.gameObject);
            if (this.bulletReceiver)
            {
                UnityEngine.Object.Destroy(this.bulletReceiver.gameObject);
            }
            // Removing the joint and rigidbody stops the body from simulating, so the splat stays
            // where it fell.
            UnityEngine.Object.Destroy(this.GetComponent(typeof(HingeJoint)));
            UnityEngine.Object.Destroy(this.GetComponent(typeof(Rigidbody)));
            this.transform.rotation = Quaternion.identity;
            if (this.splatParticle)
            {
                this.splatParticle.emit = true;
                this.splatParticle.transform.parent = null;
            }
            this.audio.Play();
            UnityEngine.Object.Destroy(this.mesh.gameObject.GetComponent(typeof(SphereCollider)));
            UnityEngine.Object.Destroy(this.GetComponent(typeof(SphereCollider)));
            // The corpse becomes a flat splat: scale 6, the splat material, the mesh lowered to y
            // -0.155, and a random whole-degree yaw.
            this.transform.localScale = new Vector3(6, 6, 6);
            this.mesh.material = this.splat;
            this.mesh.transform.position = new Vector3(this.transform.position.x, -.155f, this.transform.position.z);
            // Detaches the slime's parent from its own parent, so the corpse no longer follows
            // that hierarchy.
            this.transform.parent.parent = null;
            int angle = UnityEngine.Random.Range(0, 360);
            Vector3 e;
            e = this.transform.eulerAngles;
            e.y = angle;
            this.transform.eulerAngles = e;
            this.gameObject.isStatic = true;
            this.dead = true;
            // The splat stays for 10 seconds before removal.
            yield return new WaitForSeconds(10);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void Slow()
    {
        // Update recalculates speed from fullSpeed in the same frame, so the 5-second timer is
        // what produces the lasting slowdown.
        this.slowTime = 5f;
        this.speed /= 3;
    }

    public virtual AutoWayPoint PickNextWaypoint(AutoWayPoint currentWaypoint)
    {
        Vector3 forward;
        forward = this.transform.TransformDirection(Vector3.forward);
        AutoWayPoint returningWaypoint;
        returningWaypoint = currentWaypoint;
        float bestDot;
        // Dot products of unit vectors lie in -1..1, so any candidate beats -10.
        bestDot = -10f;
        foreach (AutoWayPoint nextWaypoint in currentWaypoint.connected)
        {
            Vector3 dir;
            dir = Vector3.Normalize(nextWaypoint.transform.position - this.transform.position);
            float dirDot;
            dirDot = Vector3.Dot(dir, forward);
            RaycastHit playerHit;
            // Records what blocks the line to the player. The record persists between calls and
            // steers the choice below toward waypoints under that object's root.
            if (this.target && Physics.Linecast(this.transform.position, this.target.position, out playerHit, this.mask.value) && playerHit.transform != this.target)
            {
                this.curBlockedObject = playerHit.transform;
            }
            this.timesLinecastCalled += 1;
            UnityEngine.Debug.Log("Linecast Called " + this.timesLinecastCalled + " times");
            // Until a blocker has been recorded nothing qualifies. If nothing qualifies, the current
            // waypoint is returned.
            if (dirDot > bestDot && nextWaypoint != currentWaypoint
                && this.curBlockedObject && nextWaypoint.transform.root == this.curBlockedObject.root)
            {
                bestDot = dirDot;
                returningWaypoint = nextWaypoint;
            }
        }
        return returningWaypoint;
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        if (collision.transform == this.target)
        {
            this.DamagePlayer();
        }
    }

    public virtual void DamagePlayer()
    {
        // Hurts for 10 at most once every 0.5 seconds of contact.
        if (!(Time.time <= 0.5f + this.lastShot))
        {
            this.target.transform.gameObject.SendMessage("Hurt", 10);
            this.lastShot = Time.time;
        }
    }
}
