/*
 * Fires grenades using a per-level stats table and publishes the next upgrade's text and price to
 * a shared UpgradeDetails. LateUpdate refreshes the shop data and muzzle flash, then calls Fire
 * while Shoot is held and the level is above 0. Fire uses levelAttributes[n - 1] for level n and
 * jitters this transform to aim. It then spawns a plain or a sticky grenade and restores the
 * rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class GrenadeLauncher : MonoBehaviour
{
	public Transform weapon;
	public float bulletSpeed;
	public Rigidbody bullet;
	public Rigidbody sticky;
	public float fireRate;
	private float lastShot;
	public Animation arms;
	public Renderer muzzleFlash;
	public float inaccuracy;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	private int m_LastFrameShot;
	public AttributesGL[] levelAttributes;
	public int currentLevel;
	public UpgradeDetails upgradeDetails;
	public int stickGrenadeLevelMin;

	public GrenadeLauncher()
	{
		fireRate = 0.08f;
		inaccuracy = 3f;
		m_LastFrameShot = -1;
		currentLevel = 1;
	}

	public virtual void LateUpdate()
	{
		// Index currentLevel holds the next level's stats, so this is the next upgrade's cost; at
		// the top level the price is left unchanged.
		if (currentLevel < levelAttributes.Length)
		{upgradeDetails.price = levelAttributes[currentLevel].price;}
			
		float fireRateIncrease;
		float inaccuracyIncrease;

		if (currentLevel > 0 && currentLevel < levelAttributes.Length)
		{
			// Old minus new: an interval going from 0.5 to 0.4 seconds shows as roughly + 0.1.
			fireRateIncrease = levelAttributes[currentLevel - 1].fireRate - levelAttributes[currentLevel].fireRate;
			inaccuracyIncrease = levelAttributes[currentLevel - 1].inaccuracy - levelAttributes[currentLevel].inaccuracy;
			if (currentLevel < stickGrenadeLevelMin)
			upgradeDetails.upgradeDetailsLineOne = ("Current level: " + currentLevel + "\n\nUpgrade details:\nFire rate + " + fireRateIncrease + "(seconds)" + "\n" + "Accuracy + " + inaccuracyIncrease + "\n$" + levelAttributes[currentLevel].price);
			else if (currentLevel >= stickGrenadeLevelMin)
			upgradeDetails.upgradeDetailsLineOne = ("Current level: " + currentLevel + "\n\nUpgrade details:\nFire rate + " + fireRateIncrease + "(seconds)" + "\n" + "Accuracy + " + inaccuracyIncrease + "\nGrenades stick to enemies!\n$" + levelAttributes[currentLevel].price);
	
		}

		if (currentLevel == 0)
		{
			upgradeDetails.upgradeDetailsLineOne = ("$" + levelAttributes[currentLevel].price);
		}

		if (currentLevel == levelAttributes.Length)
		{
			upgradeDetails.upgradeDetailsLineOne = ("Fully upgraded");
		}


		if (currentLevel > 0)
		{gameObject.layer = 21;}
		if (currentLevel == levelAttributes.Length)
		{gameObject.tag = "Untagged";}

		// Fire sets m_LastFrameShot three frames ahead, so the flash shows for the next three
		// frames; the initial -1 keeps it off at start.
		if (m_LastFrameShot >= Time.frameCount){muzzleFlash.enabled = true;}
		else {muzzleFlash.enabled = false;}

		if (Input.GetButton("Shoot") && currentLevel > 0 && Time.timeScale == 1){Fire();}
	}

	public virtual void Upgrade()
	{
		currentLevel += 1;
	}

	public virtual void Fire()
	{
		// lastShot starts at 0, so no grenade fires until the first level's interval has passed in
		// game time.
		if (Time.time > levelAttributes[currentLevel - 1].fireRate + lastShot && Time.timeScale == 1)
		{
			arms.Stop();
			arms.Play();
			playerAudio.PlayOneShot(fireAudioClip);

			var originalRotation = transform.rotation;
			// Zeroing the quaternion's x and z leaves only a turn about the vertical axis, so the
			// jittered shot direction stays horizontal.
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * levelAttributes[currentLevel - 1].inaccuracy) * transform.rotation;
			var flattenedRotation = transform.rotation;
			flattenedRotation.x = 0;
			transform.rotation = flattenedRotation;
			flattenedRotation = transform.rotation;
			flattenedRotation.z = 0;
			transform.rotation = flattenedRotation;
			Rigidbody instantiatedProjectile = null;
			
			if (currentLevel < stickGrenadeLevelMin)	{instantiatedProjectile = (Instantiate(bullet, weapon.position, weapon.rotation)as Rigidbody);}
			if (currentLevel >= stickGrenadeLevelMin)	{instantiatedProjectile = (Instantiate(sticky, weapon.position, weapon.rotation)as Rigidbody);}
			
			instantiatedProjectile.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
			transform.rotation = originalRotation;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 3;
		}
	}
}
