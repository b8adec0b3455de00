/*
 * Destroys a barrel once its hp drops to zero or below and leaves an explosion prefab in its
 * place. dead stops a second explosion.
 */
using System;
using UnityEngine;

[Serializable]
public class Barrel : MonoBehaviour
{
	public Transform explosion;

	public float hp;

	private bool dead;

	public virtual void ApplyDamage(float damage)
	{
		hp -= damage;
		if (!(hp > 0f) && !dead)
		{
			UnityEngine.Object.Instantiate(explosion, transform.position, explosion.rotation);
			UnityEngine.Object.Destroy(gameObject);
			dead = true;
		}
	}
}
