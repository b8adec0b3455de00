/*
 * Fires one shot at a limited rate. Fire does nothing until fireRate seconds have passed since the
 * last shot; then it plays the fire clip and launches one bullet from the weapon point. lastShot
 * starts at -10, so the first call can fire at once.
 */
using System;
using UnityEngine;

[Serializable]
public class TurretWeapon : MonoBehaviour
{
	public Transform weapon;

	public float bulletSpeed;

	public Rigidbody bullet;

	public float fireRate;

	private float lastShot;

	public float inaccuracy;

	public AudioSource playerAudio;

	public AudioClip fireAudioClip;
	
	public TurretWeapon()
	{
		lastShot = -10.0f;
		inaccuracy = 10.0f;
	}
	
	public virtual void Fire()
	{
		if (Time.time > fireRate + lastShot) {
			playerAudio.PlayOneShot(fireAudioClip);
			Quaternion oldRotation = transform.rotation;
			// The jitter turns this transform, but the velocity uses weapon's forward direction,
			// so the bullet gets the jitter only if weapon turns with this transform.
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * inaccuracy) * transform.rotation;
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = 0;
			transform.rotation = rotation;
			Rigidbody instantiatedProjectile = (Rigidbody)Instantiate(bullet,weapon.position,bullet.transform.rotation);
			instantiatedProjectile.velocity = weapon.TransformDirection(Vector3.forward) * bulletSpeed;
			transform.rotation = oldRotation;
			lastShot = Time.time;
		}
	}
}
