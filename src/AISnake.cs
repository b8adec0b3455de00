/*
 * A wandering enemy that sweeps its heading back and forth, pushes itself forward with physics,
 * pays out a reward on death and hurts the player on contact. Update pins it to y 0 and calls Move
 * while it is alive. ApplyDamage pays out money and points and calls Die, which spawns an
 * explosion and destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class AISnake : MonoBehaviour
{
    public float speed;
    public float rotationSpeed;
    public float hp;
    public MeshRenderer mesh;
    public Material splat;
    private bool dead;
    public LayerMask mask;
    private Transform bulletReceiver;
    public ParticleEmitter splatParticle;
    public GameObject splatBatch;
    public GameObject[] splatBalls;
    public float changeRotation;
    private float randomRotation;
    public Transform explosion;
    public GameObject PAndM;
    public bool elite;

    public virtual void Start()
    {
        // The reward SendMessage fails if this object is absent.
        this.PAndM = GameObject.Find("MoneyCount");
        if (null == this.splatBatch)
        {
            this.splatBatch = GameObject.Find("SplatBatch");
        }
        this.bulletReceiver = this.transform.Find("ExtraCollider");
        this.dead = false;
    }

    public virtual void Update()
    {
        Vector3 p;
        p = this.transform.position;
        p.y = 0;
        // Flattens it onto y 0 every frame, before the alive check.
        this.transform.position = p;
        if (!this.dead)
        {
            this.Move();
        }
    }

    public virtual void Move()
    {
        // The target heading sweeps 0→270→0 every 5.4 seconds. randomRotation is never assigned in
        // this class, so it adds 0.
        this.changeRotation = Mathf.PingPong(Time.time * 100, 270);
        Vector3 e;
        e = this.transform.eulerAngles;
        // Lerp with 10 × deltaTime eases the yaw toward the target, closing about a sixth of the
        // gap per frame at 60 fps.
        e.y = Mathf.Lerp(this.transform.eulerAngles.y, this.changeRotation + this.randomRotation, 10 * Time.deltaTime);
        this.transform.eulerAngles = e;
        this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
        Vector3 v;
        v = this.transform.TransformDirection(Vector3.forward);
        // Force is scaled by deltaTime on each frame.
        this.rigidbody.AddForce(v * this.speed * Time.deltaTime);
    }

    public virtual void ApplyDamage(float damage)
    {
        this.hp -= damage;
        // Awards and Die run on the first hit that takes hp to zero or below; Destroy happens at
        // the end of the frame, so the dead flag keeps later hits in that frame from paying.
        if (!(this.hp > 0) && !this.dead)
        {
            if (this.elite == true)
            {
                // Elite snakes pay 25 money and points, others 15.
                this.PAndM.SendMessage("IncreaseMoney", 25);
                this.PAndM.SendMessage("IncreasePoints", 25);
            }
            else
            {
                this.PAndM.SendMessage("IncreaseMoney", 15);
                this.PAndM.SendMessage("IncreasePoints", 15);
            }
            this.Die();
        }
    }

    public virtual void Die()
    {
        Vector3 v;
        v.x = this.transform.position.x;
        // The explosion uses the snake's x and z and the prefab's own height.
        v.y = this.explosion.position.y;
        v.z = this.transform.position.z;
        UnityEngine.Object.Instantiate(this.explosion, v, this.explosion.rotation);
        UnityEngine.Object.Destroy(this.gameObject);
        this.dead = true;
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        // Runs on every physics step of contact, so the player gets Hurt 0.5 each step with no
        // cooldown.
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
