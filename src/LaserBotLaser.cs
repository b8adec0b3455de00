/*
 * One laser emitter on a laser bot. It warms up for nine seconds, then draws a flat beam to the
 * end transform. It also fires projectiles in clips with a reload pause. Update starts a Shoot
 * coroutine every frame. Shoot fires only when fireRate has passed since lastShot and ammo
 * remains. Fatal damage reports to mainBody, leaves the smoke behind and destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LaserBotLaser : MonoBehaviour
{
	public LineRenderer line;

	public LayerMask mask;

	public Transform end;

	public float hp;

	public ParticleEmitter smoke;

	public GameObject flareGO;

	public bool dead;

	public Transform laserParent;

	public AILaserBot mainBody;

	private bool usingLasers;

	public AudioSource laserAudio;

	public int currentAmmo;

	public int maxAmmo;

	public Rigidbody bullet;

	public float bulletSpeed;

	public float fireRate;

	private float lastShot;

	public float inaccuracy;

	public GameObject damageStrip;

	public LaserBotLaser()
	{
		lastShot = -10.0f;
		inaccuracy = 10.0f;
	}
	
	/// <summary>
	/// The flare stays off for 4 seconds, then comes on at half volume for 5 more seconds. After
	/// that the volume goes to full and the beam starts drawing.
	/// </summary>
	public virtual IEnumerator Start()
	{
		currentAmmo = maxAmmo;
		usingLasers = false;
		flareGO.active = false;
		yield return new WaitForSeconds(4);
		if (laserAudio != null) {
			laserAudio.volume = 0.5f;
		}
		flareGO.active = true;
		yield return new WaitForSeconds(5);
		if (laserAudio != null) {
			laserAudio.volume = 1.0f;
		}
		usingLasers = true;
	}
	
	public virtual void Update()
	{
		StartCoroutine(Shoot());
		Vector3 endPoint;
		endPoint.x = end.position.x;
		// Both line ends are set to y = 0, so the beam lies flat on the ground whatever the
		// heights of the two transforms.
		endPoint.y = 0;
		endPoint.z = end.position.z;
        Vector3 start;
		start.x = this.transform.position.x;
		start.y = 0;
		start.z = this.transform.position.z;

		if (!dead) {
			if (usingLasers) {
				damageStrip.active = true;
				line.SetPosition(1,endPoint);
				line.SetPosition(0,start);
			}
		}
		else {
			Destroy(flareGO);
			line.enabled = false;
		}
	}
	
	public virtual void ApplyDamage(float damage)
	{
		Debug.Log("Damaged Laser");
		hp -= damage;
		if (hp <= 0 && !dead) {
			mainBody.DeadLaser();
			// The smoke is moved under the root before this object is destroyed, so it keeps
			// emitting after the laser is gone.
			smoke.transform.parent = transform.root;
			smoke.emit = true;
			Destroy(gameObject);
			dead = true;
		}
	}
	
	public virtual IEnumerator Shoot()
	{
		if (Time.time > fireRate + lastShot && currentAmmo > 0) {
			Quaternion oldRotation = transform.rotation;
			// A random turn of up to inaccuracy degrees is applied. Zeroing the quaternion's x and
			// z then leaves only its y and w parts, a turn about the vertical axis, so the spread
			// stays horizontal.
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * inaccuracy) * transform.rotation;
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.z = 0;
			transform.rotation = rotation;
			// The bullet spawns with the prefab's own rotation; only its velocity uses the
			// jittered forward direction. The original rotation is restored straight after.
			Rigidbody instantiatedProjectile = (Rigidbody)Instantiate(bullet,transform.position,bullet.transform.rotation);
			instantiatedProjectile.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
			transform.rotation = oldRotation;
			lastShot = Time.time;
			currentAmmo -= 1;
			// An empty clip makes this coroutine wait 4 seconds before refilling, while the
			// per-frame calls fail the ammo check. Example: with maxAmmo 3, three shots go out
			// fireRate apart, followed by a 4 s pause.
			if (currentAmmo <= 0) {
				yield return new WaitForSeconds(4);
				currentAmmo = maxAmmo;
			}
		}
	}
}
