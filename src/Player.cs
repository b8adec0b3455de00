/*
 * Runs the player character each frame: weapon awards at point thresholds, pain fade, sprint
 * stamina, movement force, camera follow, leg animation speed, mouse aim and weapon selection.
 * Awarded weapons are upgraded by message and placed in fixed usableWeapons slots by name, and
 * only the selected slot stays active. Hurt applies damage, pain, splats and camera shake, and at
 * zero hp saves the score and loads the Death scene. Health restores hp.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	private Vector3 inputMovement;
	private Vector3 inputRotation;
	private Vector3 playerPos;
	private GameObject playerCamera;
	public float moveSpeed;
	private bool sprinting = false;
	public float sprintSpeed;
	private float currentSpeed;
	public float cameraHeight;
	public Animation[] legs;
	private bool tmpSpeedInverted;
	public GameObject[] weapons;
	public float hp;
	public GUITexture pain;
	public Transform splat;
	public ParticleEmitter splatEmitter;
	public ParticleAnimator splatAnimator;
	public Transform dieSplat;
	public Material gunMat;
	public Texture[] gunTextures;
	public CameraShake shake;
	public GUITexture healthGUIBar;
	public float painAmount;
	public int points;
	public GUIText pointsGUI;

	/// <summary>
	/// Countdown reset by Hurt. Once it falls below zero, painAmount drains at 60 per second.
	/// </summary>
	private float currentPainReduceTime = 2;
	public float painReduceTime = 2;
	private int lastWeaponSwitchDirection;
	public int tmpSelection = 0;
	public int selection= 0;
	public GameObject[] usableWeapons;
	public Texture[] weaponIcons;
	public GUITexture weaponIcon;
	public GUIText weaponText;
	public PointsAndMoney globalMoney;
	public int money;
	public float sprintAmount;
	public GameObject pauseMenu;
	public Combo combo;
	public GameObject shop;
	public bool dead = false;

	public int[] weaponAwards;
	/// <summary>
	/// Point thresholds from weaponAwards, consumed from the front by Shift as each award is given.
	/// </summary>
	public UnityScript.Lang.Array arrayOfNextWeapons;
	public bool hasAwardedWeapon;
	/// <summary>
	/// Award n upgrades weapons[n], so the threshold at weaponAwards[k] awards weapons[k+1] and
	/// weapons[0] is never awarded here.
	/// </summary>
	public int currentAwardedWeapon;
	public Begin newWeaponAwarded;

	/// <summary>
	/// Full bar width captured in Awake; maxHP is the starting hp.
	/// </summary>
	private float healthGUIWidth;
	public float maxHP;

	void Awake()
	{
		arrayOfNextWeapons = weaponAwards;

		playerCamera = Camera.main.gameObject;
		
		healthGUIWidth = healthGUIBar.pixelInset.width;
		maxHP = hp;
	}

	// Update is called once per frame
	void Update ()
	{	
		if (arrayOfNextWeapons.length > 0)
		{
			if (Mathf.RoundToInt(globalMoney.lerpedPoints) >= (int)arrayOfNextWeapons[0] && hasAwardedWeapon == false)
			{
				arrayOfNextWeapons.Shift();
				Debug.Log(arrayOfNextWeapons);
				currentAwardedWeapon += 1;
				UpgradeWeapon(weapons[currentAwardedWeapon]);
				newWeaponAwarded.StartCoroutine(newWeaponAwarded.ShowIt(weapons[currentAwardedWeapon].name + " Awarded!"));
				hasAwardedWeapon = true;
			}
			if (arrayOfNextWeapons.length > 0 && Mathf.RoundToInt(globalMoney.lerpedPoints) < (int)arrayOfNextWeapons[0])
				hasAwardedWeapon = false;
		}
		
		if (!dead)
		{
			// The negated comparison floors painAmount at zero and also catches NaN.
			if (!(painAmount >= 0))
				painAmount = 0;
			currentPainReduceTime -= Time.deltaTime;
			if (!(currentPainReduceTime >= 0))
				painAmount -= Time.deltaTime * 60;
		
			UpdateGUI();
		
			if (weapons[selection].name == "Minigun")
			{
				if (weapons[selection].tag == "Untagged" && Input.GetButtonDown("Sprint") && !(sprintAmount <= 0.1f))
					sprinting = true;
			}
			else
			{
				if (Input.GetButtonDown("Sprint") && !(sprintAmount <= 0.1f))
					sprinting = true;
			}
			
			// Stamina ranges from 0 to 5 and changes by deltaTime times timeScale, so at a time
			// scale of 1 a full bar gives 5 seconds of sprint and takes 5 seconds to refill.
			// Sprint needs more than 0.1 to start and stops below 0.05.
			if (!(sprintAmount >= 0.05f))
				sprinting = false;
			if (Input.GetButtonUp("Sprint"))
				sprinting = false;
			
			if (!sprinting)
			{
				// An overshoot past 5 is clamped on the next frame.
				if(!(sprintAmount >= 5))
					sprintAmount += Time.deltaTime * Time.timeScale;
				else
					sprintAmount = 5;
			}
			else
			{
				if (!(sprintAmount <= 0))
					sprintAmount -= Time.deltaTime * Time.timeScale;
				else
					sprintAmount = 0;
			}
			
			if (sprinting)
				currentSpeed = sprintSpeed;
			else
			{
				if (weapons[selection].name == "Minigun" && weapons[selection].tag != "Untagged")
					currentSpeed = moveSpeed / 2;
				else
					currentSpeed = moveSpeed;	
			}
		
			playerCamera.transform.position = new Vector3(transform.position.x, cameraHeight, transform.position.z);
		
			inputMovement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			
			if (sprinting)
			{
				// Input magnitude reaches about 1.41 on diagonals. Walking divides it by 1.5, so
				// full forward input plays the legs at about 0.67.
				legs[0]["RightLeg"].speed = inputMovement.magnitude;
				legs[1]["LeftLeg"].speed = inputMovement.magnitude;
			}
			else
			{
				legs[0]["RightLeg"].speed = inputMovement.magnitude / 1.5f;
				legs[1]["LeftLeg"].speed = inputMovement.magnitude / 1.5f;				
			}
			
			if (Input.GetKey("p") && !shop.active)
				pauseMenu.SetActiveRecursively(true);
		
			//Mouse look code
			playerPos = transform.position;
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// When the ray hits nothing, hit keeps its default point of (0,0,0), so the player
			// turns toward the world origin.
			Physics.Raycast (ray, out hit);
			Vector3 hitPoint = hit.point;
			hitPoint.y = 0;
			hit.point = hitPoint;
			playerPos.y = 0;
			// Both points are flattened to y = 0, so the aim direction lies on the ground plane.
			inputRotation = hit.point - playerPos;
			
			rigidbody.AddForce(inputMovement * currentSpeed * Time.deltaTime);
			
			// Pitch, roll and height are reset every frame so physics forces cannot tip or lift
			// the player.
			transform.eulerAngles=new Vector3(0, transform.eulerAngles.y, 0);
			transform.position=new Vector3(transform.position.x, 0, transform.position.z);
		
			transform.rotation = Quaternion.LookRotation(inputRotation);
		
			weaponText.text = usableWeapons[selection].name;
			weaponIcon.texture = weaponIcons[selection];
		
			// Keys 1 to 9 and 0 pick slots 0 to 9. A slot that is null or destroyed tests false,
			// so only filled slots can be chosen.
			if (Input.GetKey("1") && usableWeapons[0])
				tmpSelection = 0;
			if (Input.GetKey("2") && usableWeapons[1])
				tmpSelection = 1;
			if (Input.GetKey("3") && usableWeapons[2])
				tmpSelection = 2;
			if (Input.GetKey("4") && usableWeapons[3])
				tmpSelection = 3;			
			if (Input.GetKey("5") && usableWeapons[4])
				tmpSelection = 4;
			if (Input.GetKey("6") && usableWeapons[5])
				tmpSelection = 5;
			if (Input.GetKey("7") && usableWeapons[6])
				tmpSelection = 6;
			if (Input.GetKey("8") && usableWeapons[7])
				tmpSelection = 7;
			if (Input.GetKey("9") && usableWeapons[8])
				tmpSelection = 8;
			if (Input.GetKey("0") && usableWeapons[9])
				tmpSelection = 9;
	
			if (!usableWeapons[tmpSelection])
				tmpSelection++;
			else
					selection = tmpSelection;
			
				if (tmpSelection < 0)
					tmpSelection = weapons.Length-1;
				if (tmpSelection > weapons.Length-1)
					tmpSelection = 0;

			// Selection follows on the next frame through the check above, skipping empty slots.
			if (Input.GetButtonDown("Next Weapon"))
				tmpSelection = (tmpSelection + 1) % weapons.Length;
		
			gunMat.mainTexture = gunTextures[selection];

			// Slots are matched by reference and only the selected one stays active. Deactivating
			// a weapon runs OnDisable on its scripts, which is where Flamethrower stops its
			// flames.
			foreach (GameObject weapon in usableWeapons)
			{
				if (weapon == usableWeapons[selection])
				{
					if (weapon)
						weapon.SetActiveRecursively(true);
				}
				else
				{
					if (weapon)
						weapon.SetActiveRecursively(false);
				}
			}
		}
	}
	
	public void UpdateGUI ()
	{
		float clampHP = Mathf.Clamp01(hp / maxHP);
		// With maxHP 100, hp 50, a width of 200 and xMin 10, the target xMax is 110. At 60 fps
		// each frame covers about a sixth of the remaining gap.
		float lerpedHealth = Mathf.Lerp(healthGUIBar.pixelInset.xMax, (healthGUIBar.pixelInset.xMin + healthGUIWidth * clampHP), 10 * Time.deltaTime);
		Rect healthInset = healthGUIBar.pixelInset;
		healthInset.xMax = lerpedHealth;
		healthGUIBar.pixelInset = healthInset;
		
		Color painColor = pain.color;
		// Pain overlay alpha falls by 0.2 per second, so the 0.5 set by Hurt fades out in 2.5
		// seconds.
		painColor.a -= 0.2f * Time.deltaTime;
		pain.color = painColor;
	}
	
	public void UpgradeWeapon(GameObject weapon)
	{
		// Sends Upgrade to the matching object, where the weapon scripts raise currentLevel. The
		// name then picks a fixed slot from 1 to 9; slot 0 is not set here, and other names are
		// upgraded but not made usable.
		foreach (GameObject currentWeapon in weapons)
		{
			if (currentWeapon == weapon)
			{
				currentWeapon.SendMessage("Upgrade");
				Debug.Log("Upgrade " + currentWeapon.name);
				
				if (currentWeapon.name == "SMG")
					usableWeapons[1] = currentWeapon;
				if (currentWeapon.name == "Shotgun")
					usableWeapons[2] = currentWeapon;
				if (currentWeapon.name == "Flamethrower")
					usableWeapons[3] = currentWeapon;
				if (currentWeapon.name == "Missile Launcher")
					usableWeapons[4] = currentWeapon;
				if (currentWeapon.name == "Minigun")
					usableWeapons[5] = currentWeapon;
				if (currentWeapon.name == "C4")
					usableWeapons[6] = currentWeapon;
				if (currentWeapon.name == "Grenade Launcher")
					usableWeapons[7] = currentWeapon;
				if (currentWeapon.name == "Oil")
					usableWeapons[8] = currentWeapon;
				if (currentWeapon.name == "Chemicals")
					usableWeapons[9] = currentWeapon;
			}
		}
	}
	
	public void Hurt (float damage)
	{
		// Damage of 0.2 or less adds no pain, but it still resets the drain timer and lowers hp.
		if (damage > 0.2f)
			painAmount += damage;

		currentPainReduceTime = painReduceTime;
		
		if (damage > 30)
			shake.setShake(20);
		
		Vector3 tempVector;
		
		tempVector.x = transform.position.x;
		tempVector.y = -0.16f;
		tempVector.z = transform.position.z;
		
		// Each splat emits twice the damage in particles, so 15 damage gives 30. Autodestruct is
		// switched on only around the Instantiate call.
		splatEmitter.minEmission = damage * 2;
		splatEmitter.maxEmission = damage * 2;
		splatAnimator.autodestruct = true;
		
		Instantiate(splat, tempVector, splat.rotation);
		splatAnimator.autodestruct = false;
		hp -= damage;
	
		
			Color painColor = pain.color;
			painColor.a = 0.5f;
			pain.color = painColor;
		
			// The score is stored under "PlayerScore" before the Death scene loads and the player
			// object is destroyed.
			if (hp <= 0 && !dead)
			{
				combo.Kill();
				PlayerPrefs.SetInt("PlayerScore", globalMoney.points);
				Instantiate(dieSplat, tempVector, splat.rotation);
				
				Application.LoadLevel("Death");
				Destroy(gameObject);
			}
	}
	
	public void Health ()
	{
		audio.Play();
		
		// With maxHP 100, hp 30 becomes 80, while hp 60 becomes 100.
		if (hp < maxHP / 2)
			hp += maxHP / 2;
		else
			hp = maxHP;
		// With this at zero, Hurt sets the countdown to zero, so pain starts draining on the next
		// frame.
		painReduceTime = 0;
	}
}
