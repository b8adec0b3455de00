/*
 * Drives a flame particle emitter whose life and spread depend on an upgrade level. Each Update
 * rewrites the next upgrade's price and description into upgradeDetails and applies the current
 * level's values to the emitter. Pressing Shoot starts flames and audio, and releasing it stops
 * them. While flames are on, their direction is given a random spread. OnEnable and OnDisable
 * switch the flames off, so switching weapons never leaves them running.
 */
using UnityEngine;

[System.Serializable]
public class AttributesFT
{
	public float flameLife;
	public float inaccuracy;
	public int price;
}

public class Flamethrower : MonoBehaviour {
		
	public ParticleEmitter flames;
	public AudioSource playerAudio;
	public float inaccuracy;
	
	/// <summary>
	/// Set on Shoot press and cleared on release. Update does not run while the object is disabled,
	/// so a release then would be missed, and OnEnable and OnDisable clear the flag instead.
	/// </summary>
	bool emitting = false;



	public AttributesFT[] levelAttributes;
	public int currentLevel = 1;
	public UpgradeDetails upgradeDetails;
	
	void OnEnable ()
	{
		if (flames)
			flames.emit = false;
		
		emitting = false;
	}
	
	void OnDisable ()
	{
		if (flames)
			flames.emit = false;
		
		emitting = false;
	}

	void Update () {
			
		// The price shown is for the next level, stored at index currentLevel.
		if (currentLevel < levelAttributes.Length)
			upgradeDetails.price = levelAttributes[currentLevel].price;
		
		var flameLifeIncrease = 0f;
		var accuracy = 0f;
			
		if (currentLevel > 0 && currentLevel < levelAttributes.Length)
		{	
			// With flameLife 1 and 1.5 and inaccuracy 10 and 6 at indices 0 and 1, level 1 shows
			// "Flame life + 0.5(seconds)" and "Accuracy + 4": accuracy gained is the drop in
			// inaccuracy.
			flameLifeIncrease = levelAttributes[currentLevel].flameLife - levelAttributes[currentLevel - 1].flameLife;
			accuracy = levelAttributes[currentLevel - 1].inaccuracy - levelAttributes[currentLevel].inaccuracy;
			upgradeDetails.upgradeDetailsLineOne = "Current level: " + currentLevel + "\n\nUpgrade details:\nFlame life + " + flameLifeIncrease  + "(seconds)" + "\n" + "Accuracy + " + accuracy + "\n$" + levelAttributes[currentLevel].price;
		}
			
		
		// At level 0 only the price of the first entry is shown.
		if (currentLevel == 0)
			upgradeDetails.upgradeDetailsLineOne = "$" + levelAttributes[currentLevel].price;
			
		if (currentLevel == levelAttributes.Length)
			upgradeDetails.upgradeDetailsLineOne = "Fully upgraded";
			
		
		if (currentLevel > 0)
			gameObject.layer = 21;
		
		if (currentLevel == levelAttributes.Length)
			gameObject.tag = "Untagged";
		
		if (currentLevel > 0)
		{
			// Particle energy and spread are set to the current level's flame life and
			// inaccuracy, stored one entry below currentLevel.
			flames.maxEnergy = levelAttributes[currentLevel - 1].flameLife;
			flames.minEnergy = levelAttributes[currentLevel - 1].flameLife;
			inaccuracy = levelAttributes[currentLevel - 1].inaccuracy;
		}
		
		// GetButtonDown is true only on the frame of the press, so holding Shoot through a pause
		// starts no flames until it is pressed again.
		if (Input.GetButtonDown("Shoot") && currentLevel > 0 && Time.timeScale == 1.0f)
		{
			playerAudio.Play();
			flames.emit = true;
			emitting = true;
		}
		// The release stops flames whatever the level or time scale.
		if (Input.GetButtonUp("Shoot"))
		{	
			playerAudio.Stop();
			flames.emit = false;
			emitting = false;
		}
		
		if (emitting)
		{
			// The spread is taken afresh each frame from the weapon's facing and kept while the
			// flames emit.
			Quaternion originalRotation = transform.rotation;
			// insideUnitSphere scaled by inaccuracy gives Euler angles whose vector length is at
			// most inaccuracy degrees, for example at most 10 when inaccuracy is 10.
			flames.transform.rotation = Quaternion.Euler(Random.insideUnitSphere * inaccuracy) * originalRotation;
			
			var tempQuaternionX = flames.transform.rotation;
			// These zero the quaternion's x and z components, not Euler angles, leaving only y and
			// w. The result turns about the vertical axis, dropping pitch and roll from the random
			// spread.
			tempQuaternionX.x = 0;
			flames.transform.rotation = tempQuaternionX;
			
			var tempQuaternionZ = flames.transform.rotation;
			tempQuaternionZ.z = 0;
			flames.transform.rotation = tempQuaternionZ;
		}
				
	}
	
	void Upgrade ()
	{
		// Reached through SendMessage from Player.UpgradeWeapon, and each call advances one level.
		currentLevel += 1;
	}
}
