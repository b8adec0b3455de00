/*
 * A mine that blows up when the player touches it, or when damage takes its hp to zero. Die
 * triggers the explosion force and detaches the splat and smoke emitters so they outlive the mine.
 * It then turns the mine into a flat static splat, which is removed after 10 seconds. The main
 * camera is looked up once, in Start, to receive BloomUp.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Mine : MonoBehaviour
{
	public Transform bitsParticle;

	public ParticleEmitter splatParticle;

	public GameObject splatBatch;

	public ParticleEmitter smokeParticle;

	public Renderer mesh;

	public Material splat;

	public float hp;

	public float damage;

	public ExplosionForce explosionForce;

	public GameObject heat;

	private Transform mainCam;
	
	public virtual void Start()
	{
		if (splatBatch == null) {
			splatBatch = GameObject.Find("SplatBatch");
		}
		mainCam = Camera.main.transform;
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Player") {
			collision.transform.SendMessage("Hurt",damage,SendMessageOptions.DontRequireReceiver);
			StartCoroutine(Die());
		}
	}
	
	/// <summary>
	/// Turns the mine into a flat splat and leaves it for 10 seconds. It has no guard of its own;
	/// ApplyDamage starts it only on the hit that takes hp to zero.
	/// </summary>
	public virtual IEnumerator Die()
	{
		if (heat != null) {
			heat.active = true;
		}
		explosionForce.Explode();
		// The rigidbody is removed first so physics no longer moves the object before the
		// rotation, scale and yaw are set.
		Destroy(GetComponent(typeof(Rigidbody)));
		transform.rotation = Quaternion.identity;
		splatParticle.emit = true;
		splatParticle.transform.parent = null;
		smokeParticle.emit = true;
		smokeParticle.transform.parent = null;
		Instantiate(bitsParticle,transform.position,transform.rotation);
		audio.Play();
		transform.localScale = new Vector3(4,4,4);
		mesh.material = splat;
		int angle = UnityEngine.Random.Range(0,360);
		Vector3 euler = transform.eulerAngles;
		euler.y = angle;
		transform.eulerAngles = euler;
		Destroy(GetComponent(typeof(SphereCollider)));
		mesh.gameObject.isStatic = true;
		mainCam.SendMessage("BloomUp");
		yield return new WaitForSeconds(10);
		Destroy(gameObject);
	}
	
	public virtual void ApplyDamage(float damage)
	{
		hp -= damage;
		// hp + damage is the value before this hit, so Die starts only on the hit that crosses
		// zero. Example: hp 5 and damage 8 give -3 after a previous 5, so the mine dies; a later
		// hit from -3 is ignored.
		if (hp <= 0 && hp + damage > 0) {
			StartCoroutine(Die());
		}
	}
}
