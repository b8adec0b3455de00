/*
 * A bullet that lives for destroyTimer seconds. On its first collision it spawns bits, sends Hurt
 * with its damage to whatever it hit, and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TurretBullet : MonoBehaviour
{
	public float destroyTimer;

	public float damage;

	public Transform bits;
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(destroyTimer);
		Destroy(gameObject);
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		Instantiate(bits,transform.position,transform.rotation);
		collision.transform.SendMessage("Hurt",damage,SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
