/*
 * A burrowing enemy that surfaces near a random spawn point, wanders while dropping mines, then
 * burrows away and deletes itself. Start gathers scene objects and launches DigUp, a coroutine
 * that runs the whole lifetime by setting digState, increaseVelocity and the underground flag on a
 * timed schedule. Update reads those fields every frame. It spins mesh2 at mesh2Velocity and ties
 * audio pitch and volume to that speed. It also slides and fades the body in the Up and Down
 * states, and calls Move only once the miner has surfaced and is idle. Damage arrives through
 * ApplyDamage, and player contact through OnCollisionStay.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class AIMiner : MonoBehaviour
{
    public float speed;
    public float rotationSpeed;
    public float hp;
    public MeshRenderer mesh;
    public Material splat;
    private bool dead;
    private bool underground;
    private bool digging;
    public LayerMask mask;
    private Transform bulletReceiver;
    public ParticleEmitter splatParticle;
    public GameObject splatBatch;
    public GameObject[] splatBalls;
    public float changeRotation;
    public Transform mine;
    public float lifeTime;
    public Transform mesh2;
    public float mesh2Velocity;
    public float mesh2VelocityLimit;
    private float randomRotation;
    public Transform moleHill;
    private DigState digState;
    private bool increaseVelocity;
    private GameObject[] spawns;
    public Transform explosion;
    public GameObject combo;

    /// <summary>
    /// Idle is only the starting value. While underground is still true, Update pins y to 0 but
    /// does not call Move.
    /// </summary>
    public AIMiner()
    {
        this.digState = DigState.Idle;
    }

    public virtual void Start()
    {
        // Die sends Increase to this object, so an object named Combo1 must exist when a miner
        // dies.
        this.combo = GameObject.Find("Combo1");
        // DigUp picks from this array, so at least one Respawn-tagged object must exist when Start
        // runs.
        this.spawns = GameObject.FindGameObjectsWithTag("Respawn");
        if (null == this.splatBatch)
        {
            this.splatBatch = GameObject.Find("SplatBatch");
        }
        this.underground = true;
        this.bulletReceiver = this.transform.Find("ExtraCollider");
        this.dead = false;
        this.StartCoroutine_Auto(this.DigUp());
    }

    public virtual IEnumerator DigUp()
    {
        GameObject spawn;
        // The integer overload of Random.Range excludes its upper bound, so every index is valid.
        spawn = this.spawns[UnityEngine.Random.Range(0, this.spawns.Length)];
        Vector3 p;
        // Offsets the miner up to 1.5 units on x and z from the chosen spawn and keeps its current
        // height.
        p.x = spawn.transform.position.x + UnityEngine.Random.Range(-1.5f, 1.5f);
        p.z = spawn.transform.position.z + UnityEngine.Random.Range(-1.5f, 1.5f);
        p.y = this.transform.position.y;
        this.transform.position = p;
        // Kinematic while hidden, so forces and collisions do not move it before it surfaces.
        this.rigidbody.isKinematic = true;
        // With integer arguments the wait is a whole 2, 3 or 4 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
        Vector3 p0;
        p0.x = this.transform.position.x;
        p0.z = this.transform.position.z;
        p0.y = this.moleHill.position.y;
        // The mole hill goes at the miner's x and z but at the prefab's own height.
        UnityEngine.Object.Instantiate(this.moleHill, p0, this.moleHill.rotation);
        this.digState = DigState.Up;
        this.increaseVelocity = true;
        Color color;
        color = this.mesh2.renderer.material.color;
        color.a = 1f;
        this.mesh2.renderer.material.color = color;
        Color color0;
        color0 = this.mesh.renderer.material.color;
        color0.a = 1f;
        this.mesh.renderer.material.color = color0;
        this.audio.Play();
        Vector3 p1;
        p1 = this.transform.position;
        // Up raises the miner from here at 0.2 units per second until y reaches 0, which takes
        // about 2 seconds. Alpha is only raised further once y is above -0.02.
        p1.y = -.41f;
        this.transform.position = p1;
        // Waits a whole 5 or 6 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(5, 7));
        // Physics resumes, Idle pins y to 0, and Update starts calling Move.
        this.rigidbody.isKinematic = false;
        this.digState = DigState.Idle;
        this.increaseVelocity = false;
        // Drops the first mine after 2 seconds, then one every 2 seconds until CancelInvoke.
        this.InvokeRepeating("PlantMine", 2, 2);
        this.underground = false;
        // The integer range gives a yaw offset of 0 to 359 degrees, which Move adds to its
        // sweeping heading.
        this.randomRotation = UnityEngine.Random.Range(0, 360);
        yield return new WaitForSeconds(this.lifeTime);
        this.increaseVelocity = true;
        this.CancelInvoke();
        this.digState = DigState.Up;
        this.rigidbody.isKinematic = true;
        yield return new WaitForSeconds(1);
        Vector3 p2;
        p2.x = this.transform.position.x;
        p2.z = this.transform.position.z;
        p2.y = this.moleHill.position.y;
        UnityEngine.Object.Instantiate(this.moleHill, p2, this.moleHill.rotation);
        yield return new WaitForSeconds(2);
        // Down sinks the miner at 0.2 units per second and lowers alpha by 8 per second, so it
        // turns fully transparent within about an eighth of a second.
        this.digState = DigState.Down;
        yield return new WaitForSeconds(4);
        this.increaseVelocity = false;
        // In Underground the spin loses 2 per frame with no floor. Destroy comes 1+2+4+5 = 12
        // seconds after lifeTime ends.
        this.digState = DigState.Underground;
        yield return new WaitForSeconds(5);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Update()
    {
        // Pitch is mesh2Velocity/1200, but never below 0.5. For example, a velocity of 300 gives
        // 0.25, which is raised to pitch 0.5, while the volume stays 0.25.
        if (!(this.mesh2Velocity / 1200 <= 0.5f))
        {
            this.audio.pitch = this.mesh2Velocity / 1200;
        }
        else
        {
            this.audio.pitch = 0.5f;
        }
        this.audio.volume = this.mesh2Velocity / 1200;
        this.mesh2.Rotate(0, 0, this.mesh2Velocity * Time.deltaTime);
        // Adds 15 per frame while below the limit. The check comes before the add, so the velocity
        // can end up to 14 past mesh2VelocityLimit.
        if (true == this.increaseVelocity && !(this.mesh2Velocity >= this.mesh2VelocityLimit))
        {
            this.mesh2Velocity += 15;
        }
        // While idle, the spin decays by 2 per frame and stops at the first value at or below 300.
        if (this.digState == DigState.Idle && !(this.mesh2Velocity <= 300f))
        {
            this.mesh2Velocity -= 2;
        }
        if (this.digState == DigState.Underground)
        {
            this.mesh2Velocity -= 2;
        }
        if (this.digState == DigState.Down)
        {
            this.transform.Translate(0, -.2f * Time.deltaTime, 0);
            Color color;
            color = this.mesh2.renderer.material.color;
            color.a = this.mesh2.renderer.material.color.a - 8 * Time.deltaTime;
            this.mesh2.renderer.material.color = color;
            Color color0;
            color0 = this.mesh.renderer.material.color;
            color0.a = this.mesh.renderer.material.color.a - 8 * Time.deltaTime;
            this.mesh.renderer.material.color = color0;
        }
        if (this.digState == DigState.Up)
        {
            if (!(this.transform.position.y >= 0))
            {
                this.transform.Translate(0, .2f * Time.deltaTime, 0);
            }
        }
        if (this.digState == DigState.Up)
        {
            if (!(this.transform.position.y <= -.02f))
            {
                Color color1;
                color1 = this.mesh2.renderer.material.color;
                color1.a = this.mesh2.renderer.material.color.a + .5f * Time.deltaTime;
                this.mesh2.renderer.material.color = color1;
                Color color2;
                color2 = this.mesh.renderer.material.color;
                color2.a = this.mesh.renderer.material.color.a + .5f * Time.deltaTime;
                this.mesh.renderer.material.color = color2;
            }
        }
        if (this.digState == DigState.Idle)
        {
            Vector3 p;
            p = this.transform.position;
            p.y = 0;
            this.transform.position = p;
        }
        // dead is also set by Die, which keeps Move from running in the frame before the deferred
        // Destroy.
        if (!this.dead && this.underground == false && this.digState == DigState.Idle)
        {
            this.Move();
        }
    }

    public virtual void PlantMine()
    {
        UnityEngine.Object.Instantiate(this.mine, this.transform.position, this.mine.rotation);
    }

    public virtual void Move()
    {
        // PingPong at 100 degrees per second sweeps the heading 0→270→0 over 5.4 seconds, offset
        // by randomRotation.
        this.changeRotation = Mathf.PingPong(Time.time * 100, 270);
        Vector3 e;
        e = this.transform.eulerAngles;
        e.y = this.changeRotation + this.randomRotation;
        this.transform.eulerAngles = e;
        // Clears any x and z tilt so only the yaw remains.
        this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
        Vector3 v;
        v = this.transform.TransformDirection(Vector3.forward);
        // Force is scaled by deltaTime, so the push per frame shrinks as frame rate rises.
        this.rigidbody.AddForce(v * this.speed * Time.deltaTime);
    }

    public virtual void ApplyDamage(float damage)
    {
        this.hp -= damage;
        // Any hit that leaves hp at 0 or below calls Die. Die's dead check keeps repeat calls from
        // paying out twice.
        if (!(this.hp > 0))
        {
            this.Die();
        }
    }

    public virtual void Die()
    {
        if (!this.dead)
        {
            this.combo.SendMessage("Increase");
            Vector3 v;
            v.x = this.transform.position.x;
            // The explosion uses the miner's x and z and the prefab's own height.
            v.y = this.explosion.position.y;
            v.z = this.transform.position.z;
            UnityEngine.Object.Instantiate(this.explosion, v, this.explosion.rotation);
            UnityEngine.Object.Destroy(this.gameObject);
            this.dead = true;
        }
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        // OnCollisionStay fires on every physics step of contact, so the player gets Hurt 0.5 each
        // step with no cooldown.
        if (collision.transform.tag == "Player")
        {
            this.DamagePlayer(collision.transform);
        }
    }

    public virtual void DamagePlayer(Transform target)
    {
        target.transform.gameObject.SendMessage("Hurt", 0.5f);
    }
}
