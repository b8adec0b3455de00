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
		Collider[] array = Physics.OverlapSphere(position, explosionRadius);
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			Vector3 b = array[i].ClosestPointOnBounds(position);
			float num = Vector3.Distance(b, position);
			// Damage falls off linearly from the closest bounds point. With radius 5 and damage
			// 100, a point 2 away takes 60 damage, and Hurt gets an eighth of that, 7.5.
			float num2 = 1f - Mathf.Clamp01(num / explosionRadius);
			num2 *= explosionDamage;
			array[i].SendMessageUpwards("ApplyDamage", num2, SendMessageOptions.DontRequireReceiver);
			array[i].SendMessageUpwards("Hurt", num2 / 8f, SendMessageOptions.DontRequireReceiver);
		}
		// Force is applied in a second pass after damage, with an upward modifier of 3.
		array = Physics.OverlapSphere(position, explosionRadius);
		int j = 0;
		for (int length2 = array.Length; j < length2; j++)
		{
			if ((bool)array[j].rigidbody)
			{
				array[j].rigidbody.AddExplosionForce(explosionPower, position, explosionRadius, 3f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
