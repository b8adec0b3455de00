using System;
using UnityEngine;

/// <summary>
/// Pushes rigidbodies within explosionRadius away from this object's position, then destroys this
/// object after explosionTimeout seconds.
/// </summary>
[Serializable]
public class ExplosionForce : MonoBehaviour {
	public float explosionRadius;
	public float explosionPower;
	public float explosionTimeout;
	
	public ExplosionForce() {
		explosionRadius = 5.0f;
		explosionPower = 10.0f;
		explosionTimeout = 2.0f;
	}
	
	public virtual void Explode() {
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos,explosionRadius);
		int index = 0;
		while (index < colliders.Length) {
			Collider hit = colliders[index];
			if (hit.rigidbody) {
				hit.rigidbody.AddExplosionForce(explosionPower,explosionPos,explosionRadius,3.0f);
			}
			// A collider on a child of a rigidbody object is pushed through its root, so one root
			// can be pushed once per collider; a root's own collider pushes it once.
			if (hit.transform.root.rigidbody && hit.transform.root.rigidbody != hit.rigidbody) {
				hit.transform.root.rigidbody.AddExplosionForce(explosionPower,explosionPos,explosionRadius,3.0f);
			}
			index++;
		}
		Destroy(gameObject,explosionTimeout);
	}
}
