/*
 * A snake body segment that holds itself at y = 0 each frame and turns into a splat when its hp
 * reaches zero. Update starts Die only while dead is unset. Die also sends Die to the body its
 * hinge joint connects to, so death passes along the chain of jointed segments.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SnakeSegment : MonoBehaviour
{
	public float hp;

	public ParticleEmitter splatParticle;

	public ParticleEmitter fire;

	public MeshRenderer mesh;

	public Material splat;

	private bool dead;
	
	public virtual void Update()
	{
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		if (hp <= 0 && !dead) {
			StartCoroutine(Die());
		}
	}
	
	public virtual void ApplyDamage(float damage)
	{
		// A segment with a hinge takes damage only while the hinge has no connected body. A
		// segment with no hinge always takes damage.
		if (hingeJoint != null) {
			if (hingeJoint.connectedBody == null) {
				hp -= damage;
				return;
			}
			return;
		}
		hp -= damage;
	}
	
	public virtual IEnumerator Die()
	{
		if (hingeJoint != null && hingeJoint.connectedBody != null) {
			// Passing Die to the connected body spreads the death one link further along the
			// chain.
			hingeJoint.connectedBody.SendMessage("Die");
		}
		dead = true;
		if (fire != null) {
			Destroy(fire.gameObject);
		}
		Destroy(GetComponent(typeof(HingeJoint)));
		Destroy(GetComponent(typeof(Rigidbody)));
		transform.rotation = Quaternion.identity;
		if (splatParticle != null) {
			splatParticle.emit = true;
			splatParticle.transform.parent = null;
		}
		audio.Play();
		Destroy(GetComponent(typeof(SphereCollider)));
		transform.localScale = new Vector3(6,6,6);
		mesh.material = splat;
		int angle = UnityEngine.Random.Range(0,360);
		Vector3 euler = transform.eulerAngles;
		euler.y = angle;
		transform.eulerAngles = euler;
		// The splat mesh sits just below ground at -0.155, while Update had held the object at y =
		// 0.
		mesh.transform.position = new Vector3(transform.position.x,-0.155f,transform.position.z);
		gameObject.isStatic = true;
		yield return new WaitForSeconds(10);
		Destroy(gameObject);
	}
}
