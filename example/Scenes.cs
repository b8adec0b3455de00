// The game's three scenes, built in code from the classes in src/ and wired as Unity's inspector
// wired them. Art is blank placeholders named after what they stand for.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the game's three scenes in code. Register hands one builder per scene to Host, and each
/// builder creates GameObjects, adds components and fills their fields the way an editor would.
/// BuildTopdown makes the shared prefabs first: effects, bursts, projectiles and enemies. It then
/// builds the floor, HUD, player and weapons, camera, arena, wave manager, pause menu and shop,
/// feeding earlier results into later fields, so a step must come after whatever it reads. The
/// small factories at the end name every object and asset and set parents and positions, and Set
/// fills shared script fields by reflection, skipping fields a script lacks.
/// </summary>
public static class Scenes
{
	// Layers: 0 player and floor, 2 ignore raycast, 8 obstacles, 9 enemies, 10 the player's shots,
	// 11 puddles, 12 enemy shots; 21 marks an owned weapon (the weapons set it themselves).
	const int ObstacleLayer = 8, EnemyLayer = 9, ShotLayer = 10, PuddleLayer = 11, EnemyShotLayer = 12;
	/// <summary>
	/// A pixel inset of 800 by 600 from its anchor; the backgrounds anchor it at screen spot (0,
	/// 0).
	/// </summary>
	static readonly Rect FullScreen = new Rect(0, 0, 800, 600);
	/// <summary>
	/// Mask(0, 8) sets bits 0 and 8, so its value is 1 + 256 = 257; enemies, the turret and every
	/// laser get this same mask.
	/// </summary>
	static readonly LayerMask Sight = Mask(0, ObstacleLayer);   // what an enemy's view of the player stops at

	public static void Register()
	{
		// Registered in the order Help, Topdown, Death, matching the scene numbers 0, 1 and 2 in
		// the section headings below; the builders run only when Host calls them.
		Host.RegisterScene("Help", BuildHelp);
		Host.RegisterScene("Topdown", BuildTopdown);
		Host.RegisterScene("Death", BuildDeath);
	}

	// ---------------------------------------------------------------- scene 0 and 2

	static void BuildHelp()
	{
		// The skip script gets three full-screen textures at z 1, 2 and 3, so Loading draws above
		// Help2 and Help2 above Help.
		HelpScreenSkip skip = new GameObject("Help Screen").AddComponent<HelpScreenSkip>();
		skip.help = Gui("Help", 0, 0, FullScreen, 1);
		skip.help2 = Gui("Help2", 0, 0, FullScreen, 2);
		skip.loading = Gui("Loading", 0, 0, FullScreen, 3);
		// Only Help is enabled at the start; the other two wait for the skip script to switch them
		// on.
		skip.help2.enabled = false;
		skip.loading.enabled = false;
	}

	static void BuildDeath()
	{
		// At z 0 the background sits under the button at z 2.
		Gui("Death Background", 0, 0, FullScreen, 0);
		// The script sits on the button itself, so the button's mouse events reach it.
		GUITexture button = Gui("Submit Score", 0.5f, 0.4f, new Rect(-100, -25, 200, 50), 2);
		SubmitScore submit = button.gameObject.AddComponent<SubmitScore>();
		submit.buttonGUI = button;
		// The button's normal look is the texture Gui named after it; the rollover and pressed
		// looks add " Over" and " Down" to that name.
		submit.normal = button.texture;
		submit.rolledOver = Tx("Submit Score Over");
		submit.clickedDown = Tx("Submit Score Down");
		submit.scoreText = Text("Final Score", 0.5f, 0.6f, "");
	}

	// ---------------------------------------------------------------- scene 1: the game

	static void BuildTopdown()
	{
		// Layer 10 ignores itself only; enemy shots sit on layer 12 and are not covered.
		Physics.IgnoreLayerCollision(ShotLayer, ShotLayer);   // a shotgun's pellets leave together
		// ---- shared prefabs: effects, bursts and projectiles
		Transform bits = Effect("Bits", 1.5f);
		// Bits and Dust both last 1.5 seconds; Bits goes to turret bullets, bombs and mines, Dust
		// to the turret and the laser bot.
		Transform dust = Effect("Dust", 1.5f);
		// A push of 1000 gives a body of mass 1 20 units a second.
		Transform bulletBurst = Burst("Bullet Burst", 1f, 10, 50);
		Transform missileBurst = Burst("Missile Burst", 4f, 60, 500);
		Transform grenadeBurst = Burst("Grenade Burst", 3f, 40, 400);
		// Radius 5, damage 100 and push 1000, which gives 20 units a second; the same burst is
		// shared by every user listed.
		Transform bigBurst = Burst("Big Explosion", 5f, 100, 1000);      // barrels, C4, snakes, turrets, bots
		Transform minerBurst = Burst("Miner Explosion", 3f, 30, 400);

		// The player's projectiles sit on layer 10. The sticky grenade shares the grenade's burst
		// and size and differs only in name and sheet material.
		Rigidbody bullet = Projectile("Bullet", 0.1f, bulletBurst);
		Rigidbody missile = Projectile("Missile", 0.2f, missileBurst);
		Rigidbody grenade = Projectile("Grenade", 0.2f, grenadeBurst);
		Rigidbody sticky = Projectile("Sticky Grenade", 0.2f, grenadeBurst);

		// Built without Projectile, so it has no PaintBall or timed destructor; TurretBullet's own
		// timer of 3 and damage of 3 take their place. The laser bot's lasers fire this same
		// prefab.
		Rigidbody turretBullet = Body("Turret Bullet", 0.15f, null, EnemyShotLayer);
		TurretBullet tb = turretBullet.gameObject.AddComponent<TurretBullet>();
		tb.destroyTimer = 3;
		tb.damage = 3;
		tb.bits = bits;
		// Handed to Host.Prefab only after all its components and fields are filled in.
		Host.Prefab(turretBullet);

		// No collider or body; the Charges script only carries the big burst.
		GameObject c4Charge = Obj("C4 Charge");
		c4Charge.AddComponent<MeshRenderer>().sharedMaterial = Mat("C4 Charge");
		c4Charge.AddComponent<Charges>().explosion = bigBurst;
		Host.Prefab(c4Charge);

		// Burning oil spreads to other puddles and to the enemies' spread points.
		GameObject oil = Puddle("Oil Puddle");
		FireSpreadPoint oilFire = oil.AddComponent<FireSpreadPoint>();
		oilFire.fire = Emitter("Fire", oil);
		// One point of fire is enough to light the puddle.
		oilFire.hp = 1;
		oilFire.damageSelf = false;   // a puddle has no parent to burn
		// Mask(11, 9, 2) is 2048 + 512 + 4 = 2564: puddles, enemy bodies, and layer 2, where each
		// enemy's ExtraCollider carries its spread point.
		oilFire.mask = Mask(PuddleLayer, EnemyLayer, 2);
		Host.Prefab(oil);
		// Beyond Puddle's trigger, material and 60-second timer, it gets only a ChemicalPuddle.
		GameObject chemicals = Puddle("Chemicals Puddle");
		chemicals.AddComponent<ChemicalPuddle>();
		Host.Prefab(chemicals);

		// The health pack drops where the prefab stands; the laser bot drops it where it dies.
		GameObject health = Obj("Health Pack", null, 8, 0, -8);
		SphereCollider healthTrigger = health.AddComponent<SphereCollider>();
		healthTrigger.isTrigger = true;
		healthTrigger.radius = 0.7f;
		health.AddComponent<MeshRenderer>().sharedMaterial = Mat("Health Pack");
		health.AddComponent<HealthPack>();
		Host.Prefab(health);

		// The player takes this effect's transform and also the emitter and animator that Emitter
		// added to it.
		Transform blood = Effect("Blood Splat", 3);        // the player's hurt splat
		// Not built through Effect, so it has no particles and no timer.
		GameObject dieSplat = Obj("Death Splat");
		dieSplat.AddComponent<MeshRenderer>().sharedMaterial = Mat("Death Splat");
		dieSplat.AddComponent<Splat>();
		Host.Prefab(dieSplat);

		// ---- enemies
		Material spiderSheet = Mat("Spider Sheet"), eliteSpiderSheet = Mat("Elite Spider Sheet");
		// Elite spiders get 30 hp instead of 15; SpiderPrefab picks their size and speed from the
		// flag.
		Transform spider = SpiderPrefab("Spider", 15, false, spiderSheet);
		Transform eliteSpider = SpiderPrefab("Elite Spider", 30, true, eliteSpiderSheet);
		Transform bomb = BombPrefab("Bomb", 20, false, bits);
		Transform eliteBomb = BombPrefab("Elite Bomb", 40, true, bits);
		// Snake hp is split across three segments: 10 each for 30, 20 each for 60.
		Transform snake = SnakePrefab("Snake", 30, false, bigBurst);
		Transform eliteSnake = SnakePrefab("Elite Snake", 60, true, bigBurst);
		// Every Spawn point receives this one array.
		Transform[] enemies = { spider, bomb, snake, eliteSpider, eliteBomb, eliteSnake };   // indexed by EnemyType

		// Built before the miner, because the miner keeps the mine's transform.
		Mine mine = MinePrefab(bits);
		Parts minerParts = Enemy("Miner", 0.5f);
		// The miner has hp 30, speed 2000 and is not elite; it blows up with the miner burst.
		AIMiner miner = Ai<AIMiner>(minerParts, 30, 2000, false, minerBurst);
		miner.rotationSpeed = 5;
		miner.lifeTime = 10;
		// A second renderer child, Mesh2, carries the drill material.
		miner.mesh2 = Rend("Mesh2", minerParts.go, Mat("Miner Drill")).transform;
		miner.mesh2VelocityLimit = 900;
		miner.mine = mine.transform;
		miner.moleHill = Effect("Mole Hill", 5);
		// The mole hill's position is set on the transform returned from Host.Prefab, after the
		// effect is built.
		miner.moleHill.position = new Vector3(0, -0.2f, 0);
		// Unlike the enemy helpers, this prefab is registered here, once every miner field is set.
		Host.Prefab(minerParts.go);

		// The turret skips Ai, so only the fields set below are filled.
		Parts turretParts = Enemy("Turret", 0.8f);
		// These override the gravity Body switched off and the drag of 10 that Enemy set.
		turretParts.go.rigidbody.useGravity = true;
		turretParts.go.rigidbody.drag = 0;
		AITurret turret = turretParts.go.AddComponent<AITurret>();
		turret.rootRigidbody = turretParts.go.rigidbody;
		turret.sightMask = Sight;
		turret.rotationSpeed = 5;
		turret.hp = 50;
		turret.explosion = bigBurst;
		turret.dust = dust;
		GameObject turretGun = Obj("Turret Gun", turretParts.go);
		TurretWeapon turretWeapon = turretGun.AddComponent<TurretWeapon>();
		turretWeapon.weapon = Obj("Muzzle", turretGun, 0, 0, 1.2f).transform;   // a child, so the spread reaches it
		turretWeapon.bullet = turretBullet;
		// Shots at 15 units a second, with a fire rate of 1.2 and inaccuracy 5.
		turretWeapon.bulletSpeed = 15;
		turretWeapon.fireRate = 1.2f;
		turretWeapon.inaccuracy = 5;
		// The gun plays through the AudioSource Enemy put on the body, whose clip is Turret Death.
		turretWeapon.playerAudio = turretParts.go.audio;
		turretWeapon.fireAudioClip = Clip("Turret Shot");
		Rend("Wheel", turretParts.go, Mat("Turret Wheel")).gameObject.AddComponent<Wheel>();
		Host.Prefab(turretParts.go);

		// The laser bot's lasers fire the turret bullet and use the big burst, the dust and the
		// health pack prefab.
		AILaserBot laserBot = LaserBotPrefab(turretBullet, bigBurst, dust, health.transform);

		// ---- the floor (under the bodies, so the mouse ray finds the point under the cursor)
		GameObject floor = Obj("Floor", null, 0, -1.5f, 0);   // its top at y -1
		// The box is 1 unit tall at y -1.5, so its top lies at y -1. It is 400 units square,
		// reaching from -200 to 200 on x and z.
		floor.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		floor.AddComponent<MeshRenderer>().sharedMaterial = Mat("Floor");

		// ---- HUD
		GameObject moneyCount = Obj("MoneyCount");
		// GUIText positions are screen spots from 0 to 1, with z set to 1 as in Text.
		moneyCount.transform.position = new Vector3(0.06f, 0.89f, 1);
		GUIText moneyText = moneyCount.AddComponent<GUIText>();
		moneyText.material = Mat("MoneyCount Font");
		PointsAndMoney pm = moneyCount.AddComponent<PointsAndMoney>();
		// MoneyDisplay here and PointsDisplay on the Score text both read the same PointsAndMoney.
		moneyCount.AddComponent<MoneyDisplay>().PAndM = pm;
		pm.pointsGUI = Text("Points", 0.02f, 0.97f, "0");      // eases toward the score
		Text("Score", 0.02f, 0.93f, "0").gameObject.AddComponent<PointsDisplay>().PAndM = pm;

		GUITexture pain = Gui("Pain", 0, 0, FullScreen, 0);
		// Red with alpha 0, so the overlay starts invisible.
		pain.color = new Color(1, 0, 0, 0);
		GUITexture healthBar = Gui("Health Bar", 0, 0, new Rect(10, 10, 200, 16), 2);
		GUIText weaponName = Text("Weapon Name", 0.8f, 0.12f, "");
		GUITexture weaponIcon = Gui("Weapon Icon", 0.8f, 0.02f, new Rect(0, 0, 64, 32), 2);
		GUIText nextWeapon = Text("Next Weapon", 0.4f, 0.97f, "");

		// One object serves several readers: the combo's coolExit, the crosshair's text and its
		// own ComboEndText and MultiplierText.
		GameObject comboEnd = Text("Combo End", 0, 0, "").gameObject;   // Crosshair keeps it over the mouse
		comboEnd.AddComponent<AudioSource>().clip = Clip("Combo End");
		comboEnd.AddComponent<ComboEndText>();
		comboEnd.guiText.fontSize = 15;
		comboEnd.AddComponent<MultiplierText>();   // the same BeginSequence message pops its size
		// Anchored at screen spot (1, 0), with an inset 80 pixels left of the right edge.
		GUITexture comboPie = Gui("Combo1", 1, 0, new Rect(-80, 10, 64, 64), 2);
		Combo combo = comboPie.gameObject.AddComponent<Combo>();
		// With an empty suffix, Txs uses each name as it stands.
		combo.pieImages = Txs("", "Combo Pie 0", "Combo Pie 1", "Combo Pie 2", "Combo Pie 3", "Combo Pie 4", "Combo Pie 5");
		combo.multiplierText = Text("Multiplier", 0.86f, 0.2f, "");
		combo.coolExit = comboEnd;
		combo.PAndM = pm;
		// The combo and the points script hold references to each other.
		pm.combo = combo;

		GUIText waveEnd = Text("Wave End", 0.5f, 0.6f, "Wave Complete!");
		waveEnd.enabled = false;
		// The same Begin object becomes the player's newWeaponAwarded and the wave manager's
		// begin.
		Begin begin = Text("Begin", 0.5f, 0.7f, "").gameObject.AddComponent<Begin>();

		// Drawn lowest, so it never takes the mouse from the shop's slots and buttons.
		GUITexture crosshairGui = Gui("Crosshair", 0, 0, new Rect(0, 0, 32, 32), -1);
		// Layer 2 is Ignore Raycast, as on the enemies' ExtraColliders.
		crosshairGui.gameObject.layer = 2;
		Crosshair crosshair = crosshairGui.gameObject.AddComponent<Crosshair>();
		// The crosshair texture is the one Gui named Crosshair; the cursor is a separate texture.
		crosshair.crosshair = crosshairGui.texture;
		crosshair.cursor = Tx("Cursor");
		crosshair.comboEndText = comboEnd.guiText;

		// ---- the player and its ten weapons
		Rigidbody playerBody = Body("Player", 0.5f);
		GameObject playerGO = playerBody.gameObject;
		playerGO.tag = "Player";
		playerBody.drag = 10;
		playerGO.AddComponent<AudioSource>().clip = Clip("Health Pickup");
		Player player = playerGO.AddComponent<Player>();
		// By the same formula, the sprint speed of 6000 gives 6000 x 0.02 / 10 = 12 units a
		// second.
		player.moveSpeed = 4000;    // top speed = speed * 0.02 / drag: 8 units a second
		player.sprintSpeed = 6000;
		// The camera below is placed at this height.
		player.cameraHeight = 20;
		player.hp = 100;
		player.painReduceTime = 2;
		player.sprintAmount = 5;
		// Two leg animations of the player's own, plus the Arms animation that Gun hands to every
		// weapon.
		player.legs = new[] { Obj("RightLeg", playerGO).AddComponent<Animation>(), Obj("LeftLeg", playerGO).AddComponent<Animation>() };
		Animation arms = Obj("Arms", playerGO).AddComponent<Animation>();
		player.gunMat = Mat("Gun");
		Rend("Gun", playerGO, player.gunMat);
		player.pain = pain;
		player.splat = blood;
		player.splatEmitter = blood.GetComponent<ParticleEmitter>();
		player.splatAnimator = blood.GetComponent<ParticleAnimator>();
		player.dieSplat = dieSplat.transform;
		player.healthGUIBar = healthBar;
		player.pointsGUI = pm.pointsGUI;
		player.weaponIcon = weaponIcon;
		player.weaponText = weaponName;
		player.globalMoney = pm;
		player.combo = combo;
		player.newWeaponAwarded = begin;

		// The order fixes each weapon's index. Gun names each child after its entry, and the loop
		// below finds the children by these names, so every Gun call must use one of them.
		string[] names = { "Pistol", "SMG", "Shotgun", "Flamethrower", "Missile Launcher", "Minigun", "C4", "Grenade Launcher", "Oil", "Chemicals" };
		// The textures get names like "Pistol Icon" and "Pistol Gun".
		player.weaponIcons = Txs(" Icon", names);
		player.gunTextures = Txs(" Gun", names);
		// Points at which SMG .. Chemicals are awarded, in the order of weapons.
		player.weaponAwards = new[] { 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500 };

		// Speed 40, fire rate 0.2 and inaccuracy 3, with no level table.
		Pistol pistol = Gun<Pistol>("Pistol", playerGO, arms, bullet, 40, 0.2f);
		pistol.inaccuracy = 3;

		MachineGun smg = Gun<MachineGun>("SMG", playerGO, arms, bullet, 40, 0);
		// Four levels, where the other tables have three or four: the fire rate drops from 0.12 to
		// 0.04 and the inaccuracy from 4 to 1.
		smg.levelAttributes = new[] { Smg(0.12f, 4, 500), Smg(0.09f, 3, 800), Smg(0.06f, 2, 1200), Smg(0.04f, 1, 0) };

		Shotgun shotgun = Gun<Shotgun>("Shotgun", playerGO, arms, bullet, 35, 0);
		// Sg takes the fire rate, pellets, inaccuracy and price; the pellets go 5, 7, 9 by level.
		shotgun.levelAttributes = new[] { Sg(0.8f, 5, 10, 700), Sg(0.7f, 7, 12, 900), Sg(0.6f, 9, 14, 1300) };

		Flamethrower flamethrower = Gun<Flamethrower>("Flamethrower", playerGO, arms, null, 0, 0);
		flamethrower.flames = Emitter("Flames", flamethrower.gameObject, 0, 0, 1);   // points forward
		// With flame lives of 0.5, 0.7 and 0.9, the flames reach 5, 7 and 9 units.
		flamethrower.flames.localVelocity = new Vector3(0, 0, 10);             // reach: 10 x flame life
		flamethrower.inaccuracy = 5;
		flamethrower.levelAttributes = new[] { Ft(0.5f, 5, 1000), Ft(0.7f, 4, 1200), Ft(0.9f, 3, 1500) };

		MissileLauncher launcher = Gun<MissileLauncher>("Missile Launcher", playerGO, arms, missile, 20, 0);
		launcher.muzzleFlashRear = Rend("Rear Flash", launcher.gameObject, Mat("Rear Flash"));
		launcher.muzzleFlashRear.transform.localPosition = new Vector3(0, 0, -1);
		launcher.rearParticles = Emitter("Rear Particles", launcher.gameObject, 0, 0, -1);
		// The rear particles sit 1 unit behind the launcher, turned half round to face backward.
		launcher.rearParticles.transform.localRotation = Quaternion.Euler(0, 180, 0);
		launcher.levelAttributes = new[] { Ml(1f, 5, 1500), Ml(0.8f, 4, 1800), Ml(0.6f, 3, 2200) };

		Minigun minigun = Gun<Minigun>("Minigun", playerGO, arms, bullet, 45, 0.04f);
		minigun.whirrs = new[] { Clip("Minigun Whirr Up"), Clip("Minigun Whirr Down") };
		// The minigun has no level table; its two prices are set directly.
		minigun.price = 2000;
		minigun.levelTwoPrice = 1500;

		// The bullet here is the charge GameObject; Set stores it only if the C4 field's type
		// accepts a GameObject. The rest point sits 50 units below the floor.
		C4 c4 = Gun<C4>("C4", playerGO, arms, c4Charge, 0, 0.3f);
		c4.restPoint = Obj("C4 Rest", null, 0, -50, 0).transform;
		// Each level carries a cache of 2, 4 or 6.
		c4.levelAttributes = new[] { new AttributesC4 { cache = 2, price = 1200 }, new AttributesC4 { cache = 4, price = 1000 }, new AttributesC4 { cache = 6, price = 1400 } };

		GrenadeLauncher grenades = Gun<GrenadeLauncher>("Grenade Launcher", playerGO, arms, grenade, 18, 0);
		grenades.sticky = sticky;
		grenades.stickGrenadeLevelMin = 3;
		grenades.levelAttributes = new[] { Gl(0.6f, 5, 1500), Gl(0.5f, 4, 1500), Gl(0.4f, 3, 2000), Gl(0.3f, 2, 2500) };

		// Oil and Chemicals share the BarrelWeapon class and differ in the puddle prefab they
		// drop.
		BarrelWeapon oilWeapon = Gun<BarrelWeapon>("Oil", playerGO, arms, null, 0, 0.3f);
		oilWeapon.oil = oil.transform;
		oilWeapon.oilParticle = Emitter("Spill", oilWeapon.gameObject, 0, 0, 1.1f);
		BarrelWeapon chemicalsWeapon = Gun<BarrelWeapon>("Chemicals", playerGO, arms, null, 0, 0.3f);
		chemicalsWeapon.oil = chemicals.transform;
		chemicalsWeapon.oilParticle = Emitter("Spill", chemicalsWeapon.gameObject, 0, 0, 1.1f);

		player.weapons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Transform.Find looks only at direct children; no other child of the player, such as
			// Arms, Gun or the legs, shares one of these names.
			player.weapons[i] = playerGO.transform.Find(names[i]).gameObject;
			// Only the pistol is owned at the start; the rest wait, switched off, for an award or the shop.
			if (i > 0) player.weapons[i].SetActiveRecursively(false);
		}
		// Same length as weapons, but only slot 0, the pistol, is filled; the other slots stay
		// null.
		player.usableWeapons = new GameObject[names.Length];
		player.usableWeapons[0] = player.weapons[0];

		// ---- the camera, looking straight down from cameraHeight
		GameObject cam = Obj("Main Camera", null, 0, player.cameraHeight, 0);
		cam.tag = "MainCamera";
		// A turn of 90 degrees about x points the camera straight down the y axis.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		// A half-height of 15 units; at the 800 by 600 size of FullScreen, the half-width is 15 x
		// 800 / 600 = 20, the 20 x 15 view noted at the spawn points.
		camera.orthographicSize = 15;
		player.shake = cam.AddComponent<CameraShake>();
		CameraScript cameraScript = cam.AddComponent<CameraScript>();
		cameraScript.bloom = cam.AddComponent<BloomAndFlares>();
		cameraScript.vignette = cam.AddComponent<Vignetting>();
		cameraScript.vignette.blurVignette = 5;
		cameraScript.vignette.chromaticAberrationIntensity = 20;
		cameraScript.blur = cam.AddComponent<BlurEffect>();
		// The blur starts off.
		cameraScript.blur.enabled = false;
		cameraScript.lowPassFilter = cam.AddComponent<AudioLowPassFilter>();   // pain
		cameraScript.pauseLowPass = cam.AddComponent<AudioLowPassFilter>();    // pause
		// Two separate filters, both starting at 22000; the lower amount of 1500 is held apart.
		cameraScript.lowPassFilter.cutoffFrequency = cameraScript.pauseLowPass.cutoffFrequency = 22000;
		cameraScript.lowPassFilterLowAmount = 1500;
		cameraScript.player = playerGO.transform;
		cameraScript.playerScript = player;
		// The sprite sheets the camera steps are the prefabs' shared materials.
		cameraScript.mesh = spider.Find("Mesh").renderer;
		cameraScript.eliteSpider = eliteSpider.Find("Mesh").renderer;
		cameraScript.mine = mine.mesh;
		cameraScript.missile = missile.renderer;

		// ---- the arena: obstacles ringed by waypoints, barrels, spawn points
		PlaceObstacle("Block NE", 10, 6);
		PlaceObstacle("Block NW", -10, 6);
		PlaceObstacle("Block SE", 10, -6);
		PlaceObstacle("Block SW", -10, -6);
		// All three barrels use the big burst.
		PlaceBarrel("Barrel 1", bigBurst, 5, -3);
		PlaceBarrel("Barrel 2", bigBurst, -5, 3);
		PlaceBarrel("Barrel 3", bigBurst, 14, 0);

		GameObject splatBatch = Obj("SplatBatch");
		splatBatch.AddComponent<MeshRenderer>().sharedMaterial = Mat("Splat Batch");
		splatBatch.AddComponent<StaticBatcher>();
		splatBatch.AddComponent<BakeSplat>();

		for (int i = 0; i < 48; i++)   // each turret or laser bot claims one for good
		{
			// The angle in radians steps by 0.4 and the radius cycles 6, 7, 8, 9. For i = 5, a =
			// 2.0 and r = 7, which gives x = 7 cos 2 ≈ -2.91 and z = 7 sin 2 ≈ 6.36 at height 2.5.
			float a = i * 0.4f, r = 6 + i % 4;   // all over open floor, clear of the blocks and barrels
			Obj("Sky Spawn " + (i + 1), null, r * Mathf.Cos(a), 2.5f, r * Mathf.Sin(a)).tag = "SkySpawn";
		}
		// Four points tagged Respawn, at (±7, 0) and (0, ±9).
		Obj("Miner Spawn 1", null, 7, 0, 0).tag = "Respawn";
		Obj("Miner Spawn 2", null, -7, 0, 0).tag = "Respawn";
		Obj("Miner Spawn 3", null, 0, 0, 9).tag = "Respawn";
		Obj("Miner Spawn 4", null, 0, 0, -9).tag = "Respawn";

		// At (45, -35) the slime lies well outside the 20 x 15 view around the origin.
		PlaceSlime(new Vector3(45, 0, -35));

		GameObject waves = Obj("WaveManager", null, 0, 50, 0);   // high above the arena: turrets wait there
		WaveManager wm = waves.AddComponent<WaveManager>();
		// The view reaches about 20 x 15 units from the player; the points past it spawn, the ones
		// inside it pass their ammo on.
		Material spawnMat = Mat("Spawn Marker");
		// From the origin, points such as (30, 0) and (0, 25) lie past the view, since 30 > 20 and
		// 25 > 15, while (6, 6) and (-6, -6) fall inside it.
		var spawns = new List<Spawn>
		{
			SpawnPoint("Spider Spawn 1", EnemyType.Spider, 30, 0, enemies, waves, spawnMat),
			SpawnPoint("Spider Spawn 2", EnemyType.Spider, -30, 0, enemies, waves, spawnMat),
			SpawnPoint("Spider Spawn 3", EnemyType.Spider, 6, 6, enemies, waves, spawnMat),
			SpawnPoint("Bomb Spawn 1", EnemyType.Bomb, 0, 25, enemies, waves, spawnMat),
			SpawnPoint("Bomb Spawn 2", EnemyType.Bomb, -6, -6, enemies, waves, spawnMat),
			SpawnPoint("Snake Spawn 1", EnemyType.Snake, 0, -25, enemies, waves, spawnMat),
			SpawnPoint("Elite Spider Spawn 1", EnemyType.EliteSpider, 30, 22, enemies, waves, spawnMat),
			SpawnPoint("Elite Bomb Spawn 1", EnemyType.EliteBomb, -30, 22, enemies, waves, spawnMat),
			SpawnPoint("Elite Snake Spawn 1", EnemyType.EliteSnake, -30, -22, enemies, waves, spawnMat),
		};
		// spawns[2] is Spider Spawn 3 at (6, 6).
		SpawnPointTest spawnTest = spawns[2].gameObject.AddComponent<SpawnPointTest>();
		spawnTest.enabled = false;   // logs every frame: switch it on to watch that point's visibility
		// The filters give 3 spider points, 2 bomb points, 1 snake point and 1 for each elite.
		wm.spiderSpawns = spawns.FindAll(s => s.enemyType == EnemyType.Spider).ToArray();
		wm.bombSpawns = spawns.FindAll(s => s.enemyType == EnemyType.Bomb).ToArray();
		wm.snakeSpawns = spawns.FindAll(s => s.enemyType == EnemyType.Snake).ToArray();
		wm.eliteSpiderSpawns = spawns.FindAll(s => s.enemyType == EnemyType.EliteSpider).ToArray();
		wm.eliteBombSpawns = spawns.FindAll(s => s.enemyType == EnemyType.EliteBomb).ToArray();
		wm.eliteSnakeSpawns = spawns.FindAll(s => s.enemyType == EnemyType.EliteSnake).ToArray();
		// The miner and turret point arrays are empty.
		wm.minerSpawns = new Spawn[0];
		wm.turretSpawns = new Spawn[0];
		// Wave n: 3n spiders, 2(n-1) bombs, n-1 snakes, n/3 of each elite, a miner entry every wave,
		// a turret entry from the third and a laser bot entry every third (an entry of 1 brings 2).
		// The eleventh wave brings a health pack; after the last, play goes on from the third.
		wm.WaveData = new WaveVars[11];
		for (int n = 1; n <= 11; n++)
			wm.WaveData[n - 1] = Wave(3 * n, 2 * (n - 1), n - 1, n / 3, n / 3, n / 3, 1, n >= 3 ? 1 : 0, n % 3 == 0 ? 1 : 0);
		wm.turret = turret.transform;
		// The miner is passed as a GameObject; the other prefabs go in as transforms.
		wm.miner = miner.gameObject;
		wm.laserBot = laserBot.transform;
		wm.health = health.transform;
		wm.waveEndText = waveEnd;
		wm.combo = combo;
		wm.begin = begin;

		// ---- pause menu: its buttons stop play while they are on
		GameObject pause = Obj("Pause Menu");
		Gui("Pause Background", 0, 0, FullScreen, 7, pause);
		ButtonType[] pauseButtons = { ButtonType.Resume, ButtonType.Quit, ButtonType.Fullscreen };
		for (int i = 0; i < 3; i++)
		{
			// The buttons stand at y 0.6, 0.5 and 0.4, each named and textured after its enum
			// value, at z 8 over the background at z 7.
			PauseButton button = Gui(pauseButtons[i].ToString(), 0.5f, 0.6f - 0.1f * i, new Rect(-80, -20, 160, 40), 8, pause).gameObject.AddComponent<PauseButton>();
			button.buttonType = pauseButtons[i];
			button.pauseMenu = pause;
		}
		// Everything is built active and then switched off as a whole, buttons included.
		pause.SetActiveRecursively(false);
		player.pauseMenu = pause;

		// ---- the shop, opened between waves
		GameObject shop = Obj("Shop");
		Shop shopScript = shop.AddComponent<Shop>();
		shopScript.playerGO = playerGO;
		shopScript.playerScript = player;
		Gui("Shop Background", 0, 0, FullScreen, 3, shop);
		GUIText title = Text("Weapon Title", 0.5f, 0.92f, "", shop);
		GUIText description = Text("Weapon Description", 0.5f, 0.45f, "", shop);
		GUIText upgrade = Text("Upgrade Description", 0.5f, 0.35f, "", shop);
		GUIText noMoney = Text("No Money", 0.5f, 0.25f, "", shop);
		// 72 = 64 + 2 x 4: the box frames a 64-pixel slot with 4 pixels to spare, matching the
		// slot's selectionPosition of x - 4, y - 4.
		GUITexture boxGui = Gui("Selection Box", 0, 0, new Rect(0, 0, 72, 72), 4, shop);
		SelectionBox box = boxGui.gameObject.AddComponent<SelectionBox>();
		// The SMG starts selected, as does slot i == 1 below.
		box.currentSelection = smg.gameObject;
		GameObject weaponTab = Obj("Weapons", shop), specialTab = Obj("Specials", shop);
		wm.shopSpecialChart = specialTab;   // the shop opens on the weapons tab

		// Indexed like names; no slot is built for the pistol at index 0.
		string[] descriptions =
		{
			"", "Fires while held.", "A spread of pellets per shot.", "Burns what it touches and lights oil.",
			"Missiles that blow up on impact.", "Spins up, then shreds. Heavy.", "Lay charges, right click to set them off.",
			"Lobbed grenades; later they stick.", "Drops oil that burns.", "Drops chemicals that slow enemies.",
		};
		var slots = new List<GameObject>();
		for (int i = 1; i < names.Length; i++)
		{
			bool special = i >= 8;
			// Weapon slots run 100 pixels apart from x = 60, up to 660 for the Grenade Launcher;
			// Oil and Chemicals sit at 250 and 450.
			float x = special ? 250 + (i - 8) * 200 : 60 + (i - 1) * 100, y = 400;
			GUITexture slotGui = Gui(names[i], 0, 0, new Rect(x, y, 64, 64), 5, special ? specialTab : weaponTab);
			WeaponSelect slot = slotGui.gameObject.AddComponent<WeaponSelect>();
			slot.myWeapon = player.weapons[i];
			slot.detailScript = player.weapons[i].GetComponent<UpgradeDetails>();
			slot.weaponDescription = descriptions[i];
			slot.specials = special;
			slot.startingSelection = i == 1;
			slot.selectionPosition = new Vector2(x - 4, y - 4);
			// The x and y here are offsets from (400, 300), the centre of the 800 by 600
			// FullScreen rect. For the SMG, x = 60 gives -340 and 300 - 464 = -164.
			slot.selectionPositionRect = new Rect(x - 400, 300 - (y + 64), 64, 64);   // GUI rects count y from the top
			slot.style = new GUIStyle();
			slot.selectionBox = boxGui;
			slot.weaponTitle = title;
			slot.weaponDescriptionText = description;
			slot.weaponUpgradeDescriptionText = upgrade;
			slot.noMoney = noMoney;
			slot.PAndMScript = pm;
			slot.playerScript = player;
			slots.Add(slot.gameObject);
		}
		Tab tab = Gui("Tab", 0.5f, 0.8f, new Rect(-100, -15, 200, 30), 6, shop).gameObject.AddComponent<Tab>();
		// The tab's GUITexture is the one Gui added; its texture is named Tab and serves as the
		// right-hand look.
		tab.gui = tab.guiTexture;
		tab.right = tab.gui.texture;
		tab.left = Tx("Tab Left");
		tab.weapons = weaponTab;
		tab.specials = specialTab;
		// The three buttons sit at x 0.3, 0.6 and 0.85; only Buy gets the selection box and the
		// slot list.
		Button buy = ShopButton("Buy", Type.Buy, 0.3f, shop, player, wm);
		buy.selectionBox = box;
		buy.selectonRange = slots.ToArray();
		ShopButton("Next Wave", Type.NextWave, 0.6f, shop, player, wm);
		ShopButton("Shop Quit", Type.Quit, 0.85f, shop, player, wm);
		// As a child of the shop, the GameManager is switched off with it two lines below.
		GameManager gameManager = Obj("GameManager", shop).AddComponent<GameManager>();
		gameManager.shop = shop;
		gameManager.player = player;
		shop.SetActiveRecursively(false);

		// One shop object is shared by the player, the wave manager, the camera script, the
		// crosshair and both WeaponGUIs.
		player.shop = shop;
		wm.shop = shop;
		cameraScript.shop = shop;
		crosshair.shop = shop;
		weaponName.gameObject.AddComponent<WeaponGUI>().shop = shop;
		weaponIcon.gameObject.AddComponent<WeaponGUI>().shop = shop;
		nextWeapon.gameObject.AddComponent<NextWeaponDisplay>().player = player;
		nextWeapon.GetComponent<NextWeaponDisplay>().PAndM = pm;
	}

	// ---------------------------------------------------------------- prefabs of the game

	/// <summary>The parts every enemy body shares: body, mesh, bullet receiver, fire and splat particles.</summary>
	class Parts { public GameObject go; public MeshRenderer mesh; public ParticleEmitter splat, fire; }

	/// <summary>
	/// Every enemy gets a body on layer 9 with drag 10, a death clip named after it, a Mesh child
	/// with its own named material, and Fire and SplatParticle emitters that start off.
	/// </summary>
	static Parts Enemy(string name, float radius, GameObject parent = null)
	{
		Rigidbody body = Body(name, radius, parent, EnemyLayer);
		body.drag = 10;
		Parts p = new Parts { go = body.gameObject };
		p.go.AddComponent<AudioSource>().clip = Clip(name + " Death");
		p.mesh = Rend("Mesh", p.go, Mat(name));
		p.fire = Emitter("Fire", p.go);
		p.splat = Emitter("SplatParticle", p.go);
		// Takes bullets and flames while the body is a trigger; burning, it hurts its parent.
		GameObject extra = Obj("ExtraCollider", p.go);
		extra.layer = 2;   // Ignore Raycast: a blast's OverlapSphere counts the body once
		// A collider 0.1 wider than the body: a radius of 0.5 gives 0.6.
		extra.AddComponent<SphereCollider>().radius = radius + 0.1f;
		extra.AddComponent<FlameDamageReceiver>().damage = 0.5f;
		FireSpreadPoint spread = extra.AddComponent<FireSpreadPoint>();
		spread.fire = p.fire;
		spread.hp = 3;
		// The same mask as the oil puddle's fire, 2564.
		spread.mask = Mask(PuddleLayer, EnemyLayer, 2);
		return p;
	}

	/// <summary>Adds an enemy script and fills the fields the enemy scripts share.</summary>
	static T Ai<T>(Parts p, float hp, float speed, bool elite, Transform explosion) where T : Component
	{
		// Set skips any field the class lacks or whose type does not fit, so one helper serves
		// every enemy class. A null explosion is still written. The splat material takes the
		// body's name, for example Elite Spider Splat.
		T ai = p.go.AddComponent<T>();
		Set(ai, "hp", hp);
		Set(ai, "speed", speed);
		Set(ai, "elite", elite);
		Set(ai, "mesh", p.mesh);
		Set(ai, "splat", Mat(p.go.name + " Splat"));
		Set(ai, "splatParticle", p.splat);
		Set(ai, "fire", p.fire);
		Set(ai, "explosion", explosion);
		// The laser bot replaces this empty array with three balls.
		Set(ai, "splatBalls", new GameObject[0]);
		Set(ai, "mask", Sight);
		return ai;
	}

	static Transform SpiderPrefab(string name, float hp, bool elite, Material sheet)
	{
		// Elite spiders get a radius of 0.6 and speed 4000; the others get 0.5 and 3000.
		Parts p = Enemy(name, elite ? 0.6f : 0.5f);
		// Replaces the material Enemy gave the Mesh with the shared sheet.
		p.mesh.sharedMaterial = sheet;
		Ai<AISpider>(p, hp, elite ? 4000 : 3000, elite, null);
		return Host.Prefab(p.go.transform);
	}

	static Transform BombPrefab(string name, float hp, bool elite, Transform bits)
	{
		Parts p = Enemy(name, 0.5f);
		// This is the SphereCollider that Body added.
		p.go.collider.isTrigger = true;   // the ExtraCollider alone meets the player: a ram hurts once
		AIBomb ai = Ai<AIBomb>(p, hp, 2500, elite, null);
		// The charge speed is 8000 for elites and 6000 otherwise.
		ai.chargeSpeed = elite ? 8000 : 6000;
		ai.smokeParticle = Emitter("SmokeParticle", p.go);
		ai.bitsParticle = bits;
		return Host.Prefab(p.go.transform);
	}

	/// <summary>A head and three segments, each hinged to the one behind it; the tail's hinge is free,
	/// so the tail is the end that takes damage.</summary>
	static Transform SnakePrefab(string name, float hp, bool elite, Transform explosion)
	{
		Parts p = Enemy(name, 0.5f);
		AISnake ai = Ai<AISnake>(p, hp, 2500, elite, explosion);
		ai.rotationSpeed = 5;
		HingeJoint hinge = null;
		// The segments sit 1.1, 2.2 and 3.3 units behind the head. Each pass links the previous
		// segment's hinge to this body and then adds a new hinge, so 1 links to 2 and 2 to 3,
		// while 3's hinge is left unlinked; the head itself has no hinge.
		for (int i = 1; i <= 3; i++)
		{
			Rigidbody body = Body("Segment" + i, 0.4f, p.go, EnemyLayer);
			body.transform.localPosition = new Vector3(0, 0, -1.1f * i);
			body.isKinematic = true;   // carried by the head: the stand-in's physics has no joints
			if (hinge != null) hinge.connectedBody = body;
			hinge = body.gameObject.AddComponent<HingeJoint>();
			body.gameObject.AddComponent<AudioSource>();
			SnakeSegment segment = body.gameObject.AddComponent<SnakeSegment>();
			segment.hp = hp / 3;
			segment.mesh = Rend("Mesh", body.gameObject, Mat(name + " Segment"));
			// The splat material is the one Ai gave the head, named after the snake.
			segment.splat = ai.splat;
			segment.splatParticle = Emitter("SplatParticle", body.gameObject);
			segment.fire = Emitter("Fire", body.gameObject);
		}
		return Host.Prefab(p.go.transform);
	}

	/// <summary>A slime chain in the scene: three segments, each hinged to the next, ending in a tail
	/// that has a hinge but no body behind it.</summary>
	static void PlaceSlime(Vector3 at)
	{
		GameObject chain = Obj("Slime", null, at.x, at.y, at.z);
		// The tail is built first, at z -4.8, so each slime can link back to the body behind it.
		Rigidbody next = Body("Slime Tail", 0.3f, chain, EnemyLayer);
		next.transform.localPosition = new Vector3(0, 0.1f, -4.8f);
		next.drag = 10;
		next.gameObject.AddComponent<HingeJoint>();
		// The blood lasts 20 seconds and takes a green material with alpha 0; all three slimes
		// share it.
		Transform blood = Effect("Slime Blood", 20);
		blood.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat("Slime Blood", new Color(0.2f, 0.8f, 0.2f, 0));
		Tear tear = blood.gameObject.AddComponent<Tear>();
		tear.emitters = new[] { blood.GetComponent<ParticleEmitter>() };
		tear.timeout = 1;
		// The slimes go from 3 down to 1, at z -3.6, -2.4 and -1.2. Each hinge links to the body
		// built just before, so 1 links to 2, 2 to 3, and 3 to the tail.
		for (int i = 3; i >= 1; i--)
		{
			Parts p = Enemy("Slime " + i, 0.5f, chain);
			p.go.transform.localPosition = new Vector3(0, 0.1f, -1.2f * i);
			AISlime ai = Ai<AISlime>(p, 20, 2500, false, null);
			ai.blood = blood;
			p.go.AddComponent<HingeJoint>().connectedBody = next;
			next = p.go.rigidbody;
		}
	}

	static Mine MinePrefab(Transform bits)
	{
		Rigidbody body = Body("Mine", 0.4f, null, EnemyLayer);
		// Kinematic, so physics does not move it.
		body.isKinematic = true;
		GameObject go = body.gameObject;
		go.AddComponent<AudioSource>().clip = Clip("Mine Blast");
		Mine mine = go.AddComponent<Mine>();
		mine.mesh = go.AddComponent<MeshRenderer>();
		mine.mesh.sharedMaterial = Mat("Mine Sheet");
		mine.splat = Mat("Mine Splat");
		mine.hp = 5;
		mine.damage = 15;
		mine.bitsParticle = bits;
		mine.splatParticle = Emitter("SplatParticle", go);
		mine.smokeParticle = Emitter("SmokeParticle", go);
		mine.explosionForce = Obj("Mine Force", go).AddComponent<ExplosionForce>();
		// A power of 500 works out to 10 units a second by the push ratio noted for the bursts.
		mine.explosionForce.explosionPower = 500;
		HeatWave heat = Obj("Heat Wave", go).AddComponent<HeatWave>();   // switches itself off until the mine goes
		heat.scaleSpeed = 2;
		heat.distortion = 100;
		mine.heat = heat.gameObject;
		return Host.Prefab(mine);
	}

	static AILaserBot LaserBotPrefab(Rigidbody shot, Transform explosion, Transform dust, Transform health)
	{
		Parts p = Enemy("Laser Bot", 0.8f);
		// Hp 100 and speed 300; as on the turret, gravity is turned on and the drag set to 0.
		AILaserBot bot = Ai<AILaserBot>(p, 100, 300, false, explosion);
		bot.rotationSpeed = 30;
		bot.root = p.go.rigidbody;
		bot.root.useGravity = true;
		bot.root.drag = 0;
		bot.dust = dust;
		bot.health = health;
		bot.moveTimer = 3;
		bot.splatBalls = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three balls of radius 0.2 on layer 0, built inactive.
			Rigidbody ball = Body("Splat Ball " + (i + 1), 0.2f, p.go);
			ball.useGravity = true;   // thrown up on death, they fall back to the floor
			bot.splatBalls[i] = ball.gameObject;
			bot.splatBalls[i].AddComponent<MeshRenderer>().sharedMaterial = Mat("Splat Ball");
			bot.splatBalls[i].active = false;
		}
		bot.lasers = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Obj("Laser" + (i + 1), p.go);
			go.transform.localRotation = Quaternion.Euler(0, 90 * i, 0);
			// The rotation sets the offset: i = 0 gives (0, 0, 1.8), i = 1 gives (1.8, 0, 0) and i
			// = 2 gives (0, 0, -1.8).
			go.transform.localPosition = go.transform.localRotation * new Vector3(0, 0, 1.8f);
			LaserBotLaser laser = go.AddComponent<LaserBotLaser>();
			laser.line = go.AddComponent<LineRenderer>();
			laser.mask = Sight;
			// The laser's end sits 8 units forward; its damage strip sits at 4 and starts
			// inactive.
			laser.end = Obj("End", go, 0, 0, 8).transform;
			laser.hp = 20;
			laser.smoke = Emitter("Smoke", go);
			laser.flareGO = Obj("Flare", go);
			laser.laserParent = p.go.transform;
			laser.mainBody = bot;
			laser.laserAudio = go.AddComponent<AudioSource>();
			laser.maxAmmo = 5;
			laser.bullet = shot;
			laser.bulletSpeed = 15;
			laser.fireRate = 0.3f;
			laser.inaccuracy = 5;
			laser.damageStrip = Obj("Damage Strip", go, 0, 0, 4);
			laser.damageStrip.active = false;
			// Behind the muzzle, so the laser's own shots leave clear of it.
			GameObject hitbox = Obj("Hitbox", go, 0, 0, -0.55f);
			hitbox.layer = EnemyLayer;
			hitbox.AddComponent<SphereCollider>().radius = 0.25f;
			bot.lasers[i] = go.transform;
		}
		return Host.Prefab(bot);
	}

	/// <summary>A projectile's burst: damage and push around it, a growing splat, crumpling bits.</summary>
	static Transform Burst(string name, float radius, float damage, float power)
	{
		// Sits at y -0.17, removed after 2 seconds, with a splat material and a clip named after
		// it.
		GameObject go = Obj(name, null, 0, -0.17f, 0);
		Explosion explosion = go.AddComponent<Explosion>();
		explosion.explosionRadius = radius;
		explosion.explosionDamage = damage;
		explosion.explosionPower = power;
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Splat");
		go.AddComponent<AudioSource>().clip = Clip(name);
		go.AddComponent<Splat>();
		go.AddComponent<TimedObjectDestructor>().timeOut = 2;
		GameObject crumple = Obj("Bits", go);
		// The crumple mesh has four vertices and no triangles.
		crumple.AddComponent<MeshFilter>().sharedMesh = new Mesh
		{
			name = name + " Bits",
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(0.3f, 0, 0), new Vector3(0, 0, 0.3f), new Vector3(0.2f, 0.2f, 0.2f) },
		};
		crumple.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Bits");
		crumple.AddComponent<CrumpleMesh>().scale = 0.2f;
		return Host.Prefab(go.transform);
	}

	static Rigidbody Projectile(string name, float radius, Transform burst)
	{
		Rigidbody body = Body(name, radius, null, ShotLayer);
		body.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Sheet");
		body.gameObject.AddComponent<PaintBall>().explosionPrefab = burst;
		// The projectile's life is 5 seconds.
		body.gameObject.AddComponent<TimedObjectDestructor>().timeOut = 5;   // a miss leaves the arena
		return Host.Prefab(body);
	}

	/// <summary>A one-shot particle effect that removes itself.</summary>
	static Transform Effect(string name, float life)
	{
		ParticleEmitter emitter = Emitter(name, null);
		// Emitter leaves emission off; an effect turns it on and ends both by autodestruct and by
		// its own timer.
		emitter.emit = true;
		emitter.GetComponent<ParticleAnimator>().autodestruct = true;
		emitter.gameObject.AddComponent<TimedObjectDestructor>().timeOut = life;
		return Host.Prefab(emitter.transform);
	}

	static GameObject Puddle(string name)
	{
		// A puddle on layer 11 with a 0.75 trigger that lasts 60 seconds. The caller adds its
		// script and hands it to Host.Prefab.
		GameObject go = Obj(name);
		go.layer = PuddleLayer;
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 0.75f;
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.AddComponent<TimedObjectDestructor>().timeOut = 60;
		return go;
	}

	/// <summary>A weapon: a child of the player tagged Upgradable, with its own audio, muzzle, flash and
	/// shop details, and the fields the guns share filled in. Not owned: level 0.</summary>
	static T Gun<T>(string name, GameObject player, Animation arms, Object bullet, float speed, float fireRate) where T : Component
	{
		// A child of the player, so the search by name in BuildTopdown finds it.
		GameObject go = Obj(name, player);
		go.tag = "Upgradable";
		go.AddComponent<AudioSource>().clip = Clip(name + " Cock");
		UpgradeDetails details = go.AddComponent<UpgradeDetails>();
		Transform muzzle = Obj("Muzzle", go, 0, 0, 1.1f).transform;
		MeshRenderer flash = Rend("Muzzle Flash", go, Mat(name + " Flash"));
		flash.transform.localPosition = new Vector3(0, 0, 1.3f);
		flash.enabled = false;
		// The gun script is added after the muzzle and flash exist, so the Set calls below can
		// hand them over.
		T gun = go.AddComponent<T>();
		Set(gun, "weapon", muzzle);
		Set(gun, "bullet", bullet);
		// The speed arrives boxed as a float; a field of any other numeric type fails Set's type
		// check and keeps its default.
		Set(gun, "bulletSpeed", speed);
		Set(gun, "fireRate", fireRate);
		Set(gun, "arms", arms);
		Set(gun, "muzzleFlash", flash);
		Set(gun, "playerAudio", go.audio);
		Set(gun, "fireAudioClip", Clip(name + " Shot"));
		// A boxed int: this is written only if currentLevel is declared as an int.
		Set(gun, "currentLevel", 0);
		Set(gun, "upgradeDetails", details);
		return gun;
	}

	// ---------------------------------------------------------------- scene pieces

	static void PlaceObstacle(string name, float x, float z)
	{
		GameObject block = Obj(name, null, x, 0, z);
		block.layer = ObstacleLayer;
		// A 3 by 2 by 3 box on layer 8, the obstacle layer that Sight includes.
		block.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		block.AddComponent<MeshRenderer>().sharedMaterial = Mat("Block");
		// The waypoints are children, so a spider that loses sight behind this block walks round it.
		var ring = new AutoWayPoint[4];
		for (int i = 0; i < 4; i++)
			ring[i] = Obj(name + " Waypoint " + (i + 1), block, i == 0 || i == 3 ? 3 : -3, 0, i < 2 ? 3 : -3).AddComponent<AutoWayPoint>();
		for (int i = 0; i < 4; i++)
			ring[i].connected = new[] { ring[(i + 3) % 4], ring[(i + 1) % 4] };
	}

	static void PlaceBarrel(string name, Transform explosion, float x, float z)
	{
		GameObject go = Obj(name, null, x, 0, z);
		go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);   // stands on the floor
		// Built without Body, so gravity stays at the Rigidbody default; the barrel stays on layer
		// 0.
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 5;
		body.drag = 3;
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat("Barrel");
		Barrel barrel = go.AddComponent<Barrel>();
		barrel.explosion = explosion;
		barrel.hp = 20;
	}

	static Spawn SpawnPoint(string name, EnemyType type, float x, float z, Transform[] enemies, GameObject waves, Material marker)
	{
		GameObject go = Obj(name, null, x, 0, z);
		go.AddComponent<MeshRenderer>().sharedMaterial = marker;   // renderer.isVisible: on screen or not
		Spawn spawn = go.AddComponent<Spawn>();
		spawn.enemyType = type;
		spawn.enemies = enemies;
		spawn.waveManager = waves.transform;
		// Every point gets seconds = 1 and the same enemies array.
		spawn.seconds = 1;
		return spawn;
	}

	static WaveVars Wave(int spiders, int bombs, int snakes, int eliteSpiders, int eliteBombs, int eliteSnakes, int miners, int turrets, int laserBots)
	{
		return new WaveVars
		{
			spiders = spiders, bombs = bombs, snakes = snakes, eliteSpiders = eliteSpiders, eliteBombs = eliteBombs,
			eliteSnakes = eliteSnakes, miners = miners, turrets = turrets, laserBots = laserBots,
		};
	}

	static Button ShopButton(string name, Type type, float x, GameObject shop, Player player, WaveManager waves)
	{
		// The button sits at (x, 0.1) with a 120 by 40 inset at z 6; its label text shares the
		// spot.
		GUITexture gui = Gui(name, x, 0.1f, new Rect(-60, -20, 120, 40), 6, shop);
		Button button = gui.gameObject.AddComponent<Button>();
		button.buttonType = type;
		button.shop = shop;
		button.playerScript = player;
		button.waveManager = waves;
		button.buttonGUI = gui;
		button.normal = gui.texture;
		button.rolledOver = Tx(name + " Over");
		button.clickedDown = Tx(name + " Down");
		button.buttonGUIText = Text(name + " Label", x, 0.1f, name, shop);
		return button;
	}

	static AttributesSMG Smg(float fireRate, float inaccuracy, int price) { return new AttributesSMG { fireRate = fireRate, inaccuracy = inaccuracy, price = price }; }
	static AttributesSG Sg(float fireRate, int pellets, float inaccuracy, int price) { return new AttributesSG { fireRate = fireRate, pellets = pellets, inaccuracy = inaccuracy, price = price }; }
	static AttributesFT Ft(float flameLife, float inaccuracy, int price) { return new AttributesFT { flameLife = flameLife, inaccuracy = inaccuracy, price = price }; }
	static AttributesML Ml(float fireRate, float inaccuracy, int price) { return new AttributesML { fireRate = fireRate, inaccuracy = inaccuracy, price = price }; }
	static AttributesGL Gl(float fireRate, float inaccuracy, int price) { return new AttributesGL { fireRate = fireRate, inaccuracy = inaccuracy, price = price }; }

	// ---------------------------------------------------------------- general shapes

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		// The position is set after parenting, so x, y and z are local to the parent when there is
		// one and world coordinates otherwise.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A sphere body that floats: the arena is flat and the scripts pin heights themselves.</summary>
	static Rigidbody Body(string name, float radius, GameObject parent = null, int layer = 0)
	{
		GameObject go = Obj(name, parent);
		go.layer = layer;
		go.AddComponent<SphereCollider>().radius = radius;
		Rigidbody body = go.AddComponent<Rigidbody>();
		// Drag is left at its default; callers set it where they need it.
		body.useGravity = false;
		return body;
	}

	static MeshRenderer Rend(string name, GameObject parent, Material material)
	{
		MeshRenderer renderer = Obj(name, parent).AddComponent<MeshRenderer>();
		renderer.sharedMaterial = material;
		return renderer;
	}

	static ParticleEmitter Emitter(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
		// Emitters start off; Effect and the scripts switch them on.
		emitter.emit = false;
		go.AddComponent<ParticleAnimator>();
		return emitter;
	}

	/// <summary>A GUIText at a screen spot (0..1), with its own material for fading.</summary>
	static GUIText Text(string name, float x, float y, string text, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		// Sets the world position, so a parented text still stands at its screen spot.
		go.transform.position = new Vector3(x, y, 1);
		GUIText gui = go.AddComponent<GUIText>();
		gui.text = text;
		gui.material = Mat(name + " Font");
		return gui;
	}

	/// <summary>A GUITexture at a screen spot (0..1) plus a pixel inset; z orders them.</summary>
	static GUITexture Gui(string name, float x, float y, Rect inset, float z, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		// Lower z draws underneath: the crosshair at -1 is below the shop's slots at 5.
		go.transform.position = new Vector3(x, y, z);
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.texture = Tx(name);
		gui.pixelInset = inset;
		return gui;
	}

	static LayerMask Mask(params int[] layers)
	{
		LayerMask mask = new LayerMask();
		// Each layer sets one bit: layers 11, 9 and 2 give 2048 | 512 | 4 = 2564.
		foreach (int layer in layers) mask.value |= 1 << layer;
		return mask;
	}

	/// <summary>Sets a public field the way the inspector does, when the script has it.</summary>
	static void Set(object target, string field, object value)
	{
		// GetField with no flags finds only public fields. A value whose type does not fit the
		// field is dropped without an error.
		FieldInfo f = target.GetType().GetField(field);
		if (f != null && (value == null || f.FieldType.IsInstanceOfType(value))) f.SetValue(target, value);
	}

	/// <summary>
	/// Each call makes a new asset, so two calls with the same name give two distinct objects; only
	/// the ones passed around, such as the sprite sheets, are shared.
	/// </summary>
	static Texture Tx(string name) { return new Texture { name = name }; }
	static Texture[] Txs(string suffix, params string[] names)
	{
		var textures = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++) textures[i] = Tx(names[i] + suffix);
		return textures;
	}
	static Material Mat(string name) { return new Material { name = name }; }
	static Material Mat(string name, Color color) { return new Material { name = name, color = color }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
