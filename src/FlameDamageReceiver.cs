/*
 * Each particle hit sends this component's damage as ApplyDamage, either to the parent transform
 * or to this object and all its children.
 */
using System;
using UnityEngine;

[Serializable]
public class FlameDamageReceiver : MonoBehaviour {
	public float damage;
	public bool damageParent;
	
	public FlameDamageReceiver() {
		damageParent = true;
	}
	
	public virtual void OnParticleCollision() {
		if (damageParent) {
			transform.parent.SendMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);
		}
		else {
			BroadcastMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);
		}
	}
}
