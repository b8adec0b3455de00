/*
 * Applies damage and knockback once, when the object starts. Every collider within explosionRadius
 * gets ApplyDamage and Hurt sent up its hierarchy, then every rigidbody in range gets an explosion
 * force.
 */
using System;
using UnityEngine;

[Serializable]
public class Explosion : MonoBehaviour
{
	public float explosionRadius = 5f;

	public float explosionPower = 10f;

	public float explosionDamage = 100f;

	public float explosionTimeout = 2f;

	public virtual void Start()
	{
		Vector3 position = transform.position;
		Collider[] colliders = Physics.OverlapSphere(position, explosionRadius);
		for (int i = 0; i < colliders.Length; i++)
		{
			Vector3 closestPoint = colliders[i].ClosestPointOnBounds(position);
			float distance = Vector3.Distance(closestPoint, position);
			// Falloff is linear: with radius 5 and damage 100, a closest point 2 away gives 60
			// ApplyDamage and 7.5 Hurt.
			float damage = 1f - Mathf.Clamp01(distance / explosionRadius);
			damage *= explosionDamage;
			colliders[i].SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			colliders[i].SendMessageUpwards("Hurt", damage / 8f, SendMessageOptions.DontRequireReceiver);
		}
		colliders = Physics.OverlapSphere(position, explosionRadius);
		for (int j = 0; j < colliders.Length; j++)
		{
			if (colliders[j].rigidbody)
			{
				// The upward modifier of 3 lifts objects as well as pushing them outward.
				colliders[j].rigidbody.AddExplosionForce(explosionPower, position, explosionRadius, 3f);
			}
		}
	}
}
