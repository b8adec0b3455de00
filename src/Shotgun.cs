/*
 * Fires a volley of pellets per press of Shoot, with interval, pellet count and spread taken per
 * level, and publishes the next upgrade to the shared UpgradeDetails. Each pellet gets its own
 * random jitter from the same starting rotation. OnEnable plays this object's audio source every
 * time the component is enabled.
 */
using UnityEngine;
using System;

[Serializable]
public class Shotgun : MonoBehaviour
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
	public AttributesSG[] levelAttributes;
	public int currentLevel;
	public UpgradeDetails upgradeDetails;

	public Shotgun()
	{
		inaccuracy = 10f;
		m_LastFrameShot = -1;
		currentLevel = 1;
	}

	public virtual void OnEnable()
	{
		audio.Play();
	}

	public virtual void LateUpdate()
	{
		if (currentLevel < levelAttributes.Length)
		{upgradeDetails.price = levelAttributes[currentLevel].price;}
			
		float fireRateIncrease;
		float inaccuracyIncrease;

		if (currentLevel > 0 && currentLevel < levelAttributes.Length)
		{
			fireRateIncrease = levelAttributes[currentLevel - 1].fireRate - levelAttributes[currentLevel].fireRate;
			// Rounds to the nearest 0.1, which hides float noise: a raw 0.09999999 displays as
			// 0.1, and differences under 0.05 show as 0.
			fireRateIncrease = Mathf.Round(fireRateIncrease / 0.1f) * 0.1f;
			var pelletIncrease = levelAttributes[currentLevel].pellets - levelAttributes[currentLevel - 1].pellets;
			// Spread here is new minus old, unlike the accuracy lines of the other guns, so a
			// wider spread at the next level shows as positive.
			inaccuracyIncrease = levelAttributes[currentLevel].inaccuracy - levelAttributes[currentLevel - 1].inaccuracy;
			upgradeDetails.upgradeDetailsLineOne = ("Current level: " + currentLevel + "\n\nUpgrade details:\nFire rate + " + fireRateIncrease + "(seconds)" + "\nPellets + " + pelletIncrease + "\n" + "Spread + " + inaccuracyIncrease + "\n$" + levelAttributes[currentLevel].price);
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

		if (m_LastFrameShot >= Time.frameCount){muzzleFlash.enabled = true;}
		else {muzzleFlash.enabled = false;}

		// GetButtonDown fires at most one volley per press, even while the button is held.
		if (Input.GetButtonDown("Shoot") && currentLevel > 0 && Time.timeScale == 1){Fire();}
	}

	public virtual void Fire()
	{
		if (Time.time > levelAttributes[currentLevel - 1].fireRate + lastShot)
		{
			arms.Stop();
			arms.Play();
			playerAudio.PlayOneShot(fireAudioClip);

			var pellet = 0;
			// The cooldown is checked once per volley, so all pellets leave in the same frame; a
			// pellet count of 0 still plays the sound and sets lastShot.
			while (pellet < levelAttributes[currentLevel - 1].pellets)
			{
				var originalRotation = transform.rotation;
				transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * levelAttributes[currentLevel - 1].inaccuracy) * transform.rotation;
				var flattenedRotation = transform.rotation;
				flattenedRotation.x = 0;
				transform.rotation = flattenedRotation;
				flattenedRotation = transform.rotation;
				flattenedRotation.z = 0;
				transform.rotation = flattenedRotation;
				var instantiatedProjectile = (Instantiate(bullet, weapon.position, weapon.rotation)as Rigidbody);
				instantiatedProjectile.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
				// Restoring the rotation per pellet makes each jitter start from the same aim
				// instead of stacking.
				transform.rotation = originalRotation;
				pellet++;
			}
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 5;
		}
	}

	public virtual void Upgrade()
	{
		currentLevel += 1;
	}
}
