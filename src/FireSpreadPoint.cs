/*
 * Lights this point and passes the fire to nearby points. Enough particle hits, or touching a
 * burning point, start Spread, which lights the point and, 0.2 seconds later, sends Spread to
 * colliders within spreadDistance on the mask. While it burns, Update sends ApplyDamage 0.8 each
 * frame, either to the parent or down this object's own hierarchy.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FireSpreadPoint : MonoBehaviour
{
	public bool hasFire;

	public bool damageSelf;

	public ParticleEmitter fire;

	public LayerMask mask;

	public int hp;

	public bool damageParent;

	public float spreadDistance;
	
	public FireSpreadPoint()
	{
		damageSelf = true;
		damageParent = true;
		spreadDistance = 1.5f;
	}
	
	public virtual IEnumerator Spread()
	{
		// hasFire is set before the wait, so later Spread messages, including ones that neighbours
		// send back, do nothing.
		if (!hasFire) {
			if (fire != null) {
				fire.emit = true;
			}
			hasFire = true;
			yield return new WaitForSeconds(0.2f);
			Collider[] colliders = Physics.OverlapSphere(transform.position,spreadDistance,mask.value);
			foreach (Collider point in colliders) {
				if (!(point == this)) {
					point.SendMessage("Spread",SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public virtual void OnParticleCollision()
	{
		hp -= 1;
		if (hp <= 0) {
			StartCoroutine(Spread());
		}
	}
	
	public virtual void Update()
	{
		if (hasFire && damageSelf) {
			if (damageParent) {
				transform.parent.SendMessage("ApplyDamage",0.8f);
			}
			else {
				BroadcastMessage("ApplyDamage",0.8f);
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider collider)
	{
		if (hasFire) {
			collider.SendMessage("Spread",SendMessageOptions.DontRequireReceiver);
		}
	}
}
