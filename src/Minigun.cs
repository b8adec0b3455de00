/*
 * Runs a spin-up gun: holding Shoot drains currentCharge from chargeTime toward zero, and Fire
 * only shoots once the charge has gone below zero. Releasing the button resets the charge and
 * plays the second whirr clip, and pressing it plays the first. LateUpdate also writes a two-level
 * upgrade text and price to the shared UpgradeDetails.
 */
using UnityEngine;
using System;

[Serializable]
public class Minigun : MonoBehaviour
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
	private int m_LastFrameShot;
	public float chargeTime;
	public float currentCharge;
	public AudioClip[] whirrs;
	public bool canStartChargeUp;
	public AudioClip fireAudioClip;
	public int currentLevel;
	public UpgradeDetails upgradeDetails;
	public int price;
	public int levelTwoPrice;

	public Minigun()
	{
		inaccuracy = 10f;
		m_LastFrameShot = -1;
		// Start copies chargeTime into currentCharge, and release resets it to chargeTime.
		chargeTime = 1f;
		currentCharge = 1f;
		canStartChargeUp = true;
	}

	public virtual void Start()
	{
		currentCharge = chargeTime;
	}

	public virtual void LateUpdate()
	{
		upgradeDetails.price = price;
		if (currentLevel == 1) {upgradeDetails.upgradeDetailsLineOne = ("Upgrade details:\nLightens weight.\n$" + levelTwoPrice); upgradeDetails.price = levelTwoPrice;}
		if (currentLevel == 2) {upgradeDetails.upgradeDetailsLineOne = ("Fully upgraded.");}

		// This runs before the layer is set below, so on the first frame with currentLevel above 0
		// the buy price is still shown.
		if (gameObject.layer != 21)
		{
			upgradeDetails.price = price;
			upgradeDetails.upgradeDetailsLineOne = ("$" + price);
		}

		if (currentLevel > 0){gameObject.layer = 21;}
		if (currentLevel > 1){gameObject.tag = "Untagged";}

		// Exact float equality holds only right after the release reset to chargeTime.
		if (currentCharge == chargeTime){canStartChargeUp = true;}
		else{canStartChargeUp = false;}
		if (m_LastFrameShot >= Time.frameCount){muzzleFlash.enabled = true;}
		else{muzzleFlash.enabled = false;}

		// While the button is held the charge falls by deltaTime each frame, so with chargeTime 1
		// shooting starts a little over one second after the press. Fire is called on every held
		// frame but rejects shots until then; otherwise the charge creeps back up.
		if (Input.GetButton("Shoot") &&  Time.timeScale == 1)
		{
			if (currentCharge > 0){currentCharge -= Time.deltaTime;}
			Fire();
		}
		else if (currentCharge < chargeTime) {currentCharge += Time.deltaTime;}

		// The release snaps the charge back to chargeTime, so every new press waits the full
		// spin-up again; whirrs needs at least two clips.
		if (Input.GetButtonUp("Shoot") && Time.timeScale == 1)
		{
			currentCharge = chargeTime;
			audio.clip = whirrs[1];
			audio.Play();
		}

		if (Input.GetButtonDown("Shoot") && Time.timeScale == 1)
		{
			audio.clip = whirrs[0];
			audio.Play();
		}
	}

	public virtual void Fire()
	{
		// Firing is gated on charge and cooldown only, not on currentLevel, and uses the fixed
		// fireRate and inaccuracy fields.
		if (!(Time.time <= fireRate + lastShot) && currentCharge < 0)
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
			m_LastFrameShot = Time.frameCount + 2;
		}
	}

	public virtual void Upgrade()
	{
		currentLevel += 1;
	}
}
