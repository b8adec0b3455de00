/*
 * Fires a single bullet per press of Shoot, with a fixed interval and spread, and plays this
 * object's audio source when enabled. The hasCocked flag is set on enable and cleared on disable,
 * so every re-enable plays the sound once.
 */
using UnityEngine;
using System;

[Serializable]
public class Pistol : MonoBehaviour
{
	public Transform weapon;
	public float bulletSpeed;
	public Rigidbody bullet;
	public float fireRate;
	private float lastShot;
	public Animation arms;
	public Renderer muzzleFlash;
	public float inaccuracy;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	private int m_LastFrameShot;
	private bool hasCocked;

	public Pistol()
	{
		inaccuracy = 10f;
		m_LastFrameShot = -1;
	}

	public virtual void OnEnable()
	{
		if (!hasCocked) {audio.Play(); hasCocked = true;}
	}

	public virtual void OnDisable()
	{
		hasCocked = false;
	}

	public virtual void LateUpdate()
	{
		
		// The muzzleFlash check skips the flash when none is assigned; Fire keeps it on for five
		// frames.
		if (m_LastFrameShot >= Time.frameCount){if(muzzleFlash){muzzleFlash.enabled = true;}}
		else {if(muzzleFlash){muzzleFlash.enabled = false;}}

		if (Input.GetButtonDown("Shoot") && Time.timeScale == 1){Fire();}
	}

	public virtual void Fire()
	{
		// GetButtonDown limits firing to one shot per press; with fireRate left at 0 that is the
		// only limit.
		if (Time.time > fireRate + lastShot)
		{
			arms.Stop();
			arms.Play();
			playerAudio.PlayOneShot(fireAudioClip);

			var originalRotation = transform.rotation;
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * inaccuracy) * transform.rotation;
			var flattenedRotation = transform.rotation;
			flattenedRotation.x = 0;
			transform.rotation = flattenedRotation;
			flattenedRotation = transform.rotation;
			flattenedRotation.z = 0;
			transform.rotation = flattenedRotation;
			var instantiatedProjectile = (Instantiate(bullet, weapon.position, weapon.rotation)as Rigidbody);
			instantiatedProjectile.velocity = transform.TransformDirection( Vector3.forward ) * bulletSpeed;
			transform.rotation = originalRotation;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 5;
		}
	}
}
