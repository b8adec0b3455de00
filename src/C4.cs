/*
 * Lays remote charges from a pool and detonates every charge at once. Start builds ten inactive
 * charges at restPoint. Lay moves the next pooled charge to the weapon and activates it, cycling
 * within the live limit of the current level. A right click detonates every Charges object in the
 * scene and parks each one back at restPoint. LateUpdate also writes the next upgrade's price and
 * description into upgradeDetails.
 */
using UnityEngine;

[System.Serializable]
public class AttributesC4
{
	public int cache;
	public int price;
}

public class C4 : MonoBehaviour {
	
	public Transform weapon;
	public GameObject bullet;
	public Transform restPoint;
	public float fireRate;
	private float lastShot;
	public int cache = 4;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	private int index;
	private Charges[] c4Array;
	private int activeIndex;
	private GameObject newC4;
	private GameObject thisC4;

	public AttributesC4[] levelAttributes;
	public int currentLevel = 1;
	public UpgradeDetails upgradeDetails;
	
	// Use this for initialization
	void Start () {
		// Lay indexes this pool up to the level's cache minus one, so cache values above 10 have
		// no charge to use.
		c4Array = new Charges[10];
		
		for (int i = 0; i < c4Array.Length; i++)
		{
			newC4 = Instantiate(bullet, restPoint.position, bullet.transform.rotation) as GameObject;
			
			c4Array[i] = newC4.GetComponent(typeof(Charges)) as Charges;
			newC4.active = false;
			
		}
	}
	
	void LateUpdate () {
		
		// levelAttributes[currentLevel] describes the level being bought next, so the price shown
		// is for the next level.
		if (currentLevel < levelAttributes.Length)
			upgradeDetails.price = levelAttributes[currentLevel].price;
		
		var cacheIncrease = 0;
			
		if (currentLevel > 0 && currentLevel < levelAttributes.Length)
		{	
			// With cache 4 at index 0 and 6 at index 1, level 1 shows "Live limit + 2".
			cacheIncrease = levelAttributes[currentLevel].cache - levelAttributes[currentLevel - 1].cache;
			upgradeDetails.upgradeDetailsLineOne = "Current level: " + currentLevel + "\n\nUpgrade details:\nLive limit + " + cacheIncrease  + "\n$" + levelAttributes[currentLevel].price;
		}
			
		
		if (currentLevel == 0)
			upgradeDetails.upgradeDetailsLineOne = "$" + levelAttributes[currentLevel].price;
			
		// At this level there is no next entry, so the guarded branches above are skipped and only
		// this text applies.
		if (currentLevel == levelAttributes.Length)
			upgradeDetails.upgradeDetailsLineOne = "Fully upgraded";
			
		
		if (currentLevel > 0)
			gameObject.layer = 21;
		
		if (currentLevel == levelAttributes.Length)
			gameObject.tag = "Untagged";
				
		if (Input.GetButton("Shoot"))
		{
			Lay();
		}
		
		if (Input.GetMouseButtonDown(1))
		{
			Detonate();
		}
	}
	
	void Lay ()
	{
		if (Time.time > fireRate + lastShot && Time.timeScale == 1.0f)
		{
			
			c4Array[activeIndex].gameObject.active = true;
			c4Array[activeIndex].transform.position = weapon.position;
			c4Array[activeIndex].transform.rotation = weapon.rotation;
			activeIndex = (activeIndex + 1) % 100;
			
			// The live limit is read from the entry below currentLevel, so Lay expects
			// currentLevel of at least 1. With cache 4, activeIndex runs 0, 1, 2, 3, 0, and the
			// fifth lay moves the first charge.
			if (activeIndex >= levelAttributes[currentLevel - 1].cache)
				activeIndex = 0;
			
			lastShot = Time.time;
		}
	}
	
	void Detonate ()
	{
		Charges[] allC4 = FindObjectsOfType(typeof(Charges)) as Charges[];

		foreach (Charges tmpC4 in allC4)
		{
			if (tmpC4.gameObject.active)
				tmpC4.SendMessage("Detonate");
				playerAudio.PlayOneShot(fireAudioClip);
			// Each charge found is moved back to restPoint and deactivated, so Lay can place it
			// again.
			tmpC4.transform.position = restPoint.position;
			tmpC4.active = false;

		}
	}
	
	void Upgrade ()
	{
		currentLevel += 1;
	}
}
