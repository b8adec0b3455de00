/*
 * Fires missiles using a per-level stats table, refiring while Shoot is held, and keeps the shared
 * UpgradeDetails showing the next upgrade. Each shot restarts the arm animation, emits rear
 * particles and spawns one missile along a jittered horizontal direction. It also lights the front
 * and rear flashes for five frames.
 */
using UnityEngine;
using System;

[Serializable]
public class MissileLauncher : MonoBehaviour
{
	public Transform weapon;
	public float bulletSpeed;
	public Rigidbody bullet;
	public float fireRate;
	private float lastShot;
	public Animation arms;
	public Renderer muzzleFlash;
	public Renderer muzzleFlashRear;
	public ParticleEmitter rearParticles;
	public float inaccuracy;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	private int m_LastFrameShot;
	public AttributesML[] levelAttributes;
	public int currentLevel;
	public UpgradeDetails upgradeDetails;

	public MissileLauncher()
	{
		inaccuracy = 10f;
		m_LastFrameShot = -1;
		currentLevel = 1;
	}

	public virtual void LateUpdate()
	{
		// Entry currentLevel is the next level, so the shown price is the next upgrade's cost;
		// entry 0 doubles as the buy price at level 0.
		if (currentLevel < levelAttributes.Length)
		{upgradeDetails.price = levelAttributes[currentLevel].price;}
			
		float fireRateIncrease;
		float inaccuracyIncrease;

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

		// At currentLevel equal to the table length no next entry exists, so only this text is set
		// and the price keeps its last value.
		if (currentLevel == levelAttributes.Length)
		{
			upgradeDetails.upgradeDetailsLineOne = ("Fully upgraded");
		}


		if (currentLevel > 0)
		{gameObject.layer = 21;}
		if (currentLevel == levelAttributes.Length)
		{gameObject.tag = "Untagged";}

		// Both flashes share one timer: Fire sets it five frames ahead, so they show together for
		// the next five frames.
		if (m_LastFrameShot >= Time.frameCount){muzzleFlash.enabled = true; muzzleFlashRear.enabled = true;}
		else {muzzleFlash.enabled = false; muzzleFlashRear.enabled = false;}

		if (Input.GetButton("Shoot") && currentLevel > 0 && Time.timeScale == 1){Fire();}
	}

	public virtual void Fire()
	{
		// Level n reads entry n - 1; LateUpdate only calls this with currentLevel above 0.
		if (Time.time > levelAttributes[currentLevel - 1].fireRate + lastShot)
		{
			arms.Stop();
			arms.Play();
			rearParticles.Emit();
			playerAudio.PlayOneShot(fireAudioClip);

			var originalRotation = transform.rotation;
			// Zeroing x and z of the jittered quaternion keeps only a turn about the vertical
			// axis; the original rotation is restored after spawning.
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * levelAttributes[currentLevel - 1].inaccuracy) * transform.rotation;
			var flattenedRotation = transform.rotation;
			flattenedRotation.x = 0;
			transform.rotation = flattenedRotation;
			flattenedRotation = transform.rotation;
			flattenedRotation.z = 0;
			transform.rotation = flattenedRotation;
			var instantiatedProjectile = (Instantiate(bullet, weapon.position, weapon.rotation)as Rigidbody);
			instantiatedProjectile.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
			transform.rotation = originalRotation;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 5;
		}
	}

	public virtual void Upgrade()
	{
		currentLevel += 1;
	}
}
