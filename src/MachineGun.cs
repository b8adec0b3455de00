/*
 * Drives an automatic gun whose interval and spread come from a per-level table, and refires while
 * Shoot is held. Each LateUpdate writes the next upgrade's price and description to the shared
 * UpgradeDetails, updates the muzzle flash and calls Fire. Fire enforces the cooldown and jitters
 * this transform. It then spawns one bullet along the jittered forward and restores the rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class MachineGun : MonoBehaviour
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
	public AttributesSMG[] levelAttributes;
	public int currentLevel;
	public UpgradeDetails upgradeDetails;

	public MachineGun()
	{
		fireRate = 0.08f;
		inaccuracy = 3f;
		m_LastFrameShot = -1;
		currentLevel = 1;
	}

	public virtual void LateUpdate()
	{
		if (currentLevel < levelAttributes.Length)
		{upgradeDetails.price = levelAttributes[currentLevel].price;}
			
		float fireRateIncrease;
		float inaccuracyIncrease;

		// Level n fires with entry n - 1, and entry n describes the next upgrade; at currentLevel
		// 0 only the buy price from entry 0 is shown.
		if (currentLevel > 0 && currentLevel < levelAttributes.Length)
		{
			fireRateIncrease = levelAttributes[currentLevel - 1].fireRate - levelAttributes[currentLevel].fireRate;
			inaccuracyIncrease = levelAttributes[currentLevel - 1].inaccuracy - levelAttributes[currentLevel].inaccuracy;
			upgradeDetails.upgradeDetailsLineOne = ("Current level: " + currentLevel + "\n\nUpgrade details:\nFire rate + " + fireRateIncrease + "(seconds)" + "\n" + "Accuracy + " + inaccuracyIncrease + "\n$" + levelAttributes[currentLevel].price);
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

		// The flash stays on for three frames after a shot because Fire pushes m_LastFrameShot
		// three frames past the current one.
		if (m_LastFrameShot >= Time.frameCount){muzzleFlash.enabled = true;}
		else {muzzleFlash.enabled = false;}

		// GetButton is true on every frame the button is held, so holding fires at most once per
		// frame and once per elapsed interval.
		if (Input.GetButton("Shoot") && currentLevel > 0 && Time.timeScale == 1){Fire();}
	}

	public virtual void Upgrade()
	{
		currentLevel += 1;
	}

	public virtual void Fire()
	{
		if (Time.time > levelAttributes[currentLevel - 1].fireRate + lastShot)
		{
			arms.Stop();
			arms.Play();
			playerAudio.PlayOneShot(fireAudioClip);

			var originalRotation = transform.rotation;
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * levelAttributes[currentLevel - 1].inaccuracy) * transform.rotation;
			var flattenedRotation = transform.rotation;
			flattenedRotation.x = 0;
			transform.rotation = flattenedRotation;
			flattenedRotation = transform.rotation;
			flattenedRotation.z = 0;
			transform.rotation = flattenedRotation;
			var instantiatedProjectile = (Instantiate(bullet, weapon.position, weapon.rotation)as Rigidbody);
			// Velocity uses this transform's jittered forward while the spawn rotation is
			// weapon.rotation; restoring originalRotation keeps the jitter from accumulating.
			instantiatedProjectile.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
			transform.rotation = originalRotation;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 3;
		}
	}
}
