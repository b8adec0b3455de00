/*
 * xUnit tests that drive the Topdown scene frame by frame through the Play, Host and Input helpers
 * and check weapons, enemies, pickups, payouts and effects. They do this by counting spawned
 * clones, reading hp and money, and sampling velocities and materials. Most tests start from
 * Quiet, which loads the scene and stops wave spawning so that only objects the test makes are
 * live. Arm, Place, Send and Charge then set up the weapon or enemy under test. Named and Seen
 * find clones by exact instance name, and Seen turns seconds into frames at 60 a second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Every test begins by loading Topdown, directly or through Quiet, so scene objects left by an
/// earlier test are replaced.
/// </summary>
public class CombatTests
{
	// Topdown, waves stopped (no spawn ammo, manager off, wave 1's miners gone), slime off unless
	// wanted, the player facing south.
	static Player Quiet(bool slime = false)
	{
		Play.Load("Topdown");
		Waves.enabled = false;
		// Spawns may already hold ammo from the load and would still release enemies, so each one
		// is emptied.
		foreach (Spawn s in Host.All<Spawn>()) s.ammo = 0;
		// Wave 1's miners already exist once the scene loads, so they are destroyed rather than
		// held back.
		foreach (AIMiner m in Host.All<AIMiner>()) Object.Destroy(m.gameObject);
		Play.Obj("Slime").SetActiveRecursively(slime);
		// By Aim's mapping, (400, 100) is 10 units south of the player. The frame that follows
		// lets the player turn to face it.
		Input.SetMouse(400, 100);
		Host.Frame();
		return Play.Get<Player>("Player");
	}

	/// <summary>
	/// Looked up afresh on each use, since every load replaces the scene objects.
	/// </summary>
	static WaveManager Waves { get { return Play.Get<WaveManager>("WaveManager"); } }

	static PointsAndMoney Pay { get { return Play.Get<PointsAndMoney>("MoneyCount"); } }

	// Awards a slot's weapon as a points award does and picks it with its key.
	static T Arm<T>(Player p, int slot) where T : Component
	{
		// Later calls on the same slot, which some tests make, raise the weapon's level further.
		p.UpgradeWeapon(p.weapons[slot]);
		// Slot keys run 1 to 9 and then 0: slot 4 maps to key 5, and slot 9 maps to (9 + 1) % 10 =
		// 0.
		Play.Press(((slot + 1) % 10).ToString());
		// One frame lets the switch take effect before the component is read.
		Host.Frame();
		return p.weapons[slot].GetComponent<T>();
	}

	// The mouse over a floor point: 20 pixels a unit around the player.
	static void Aim(Vector3 at)
	{
		Vector3 me = Play.Obj("Player").transform.position;
		// Takes (400, 300) as the player's screen point, with +x to the right and +z up the
		// screen. A point 5 units east and 2 north gives (500, 340).
		Input.SetMouse(400 + (at.x - me.x) * 20, 300 + (at.z - me.z) * 20);
	}

	static T Make<T>(Object prefab, Vector3 at) where T : Component
	{
		Object o = Object.Instantiate(prefab, at, Quaternion.identity);
		// Instantiate returns the same kind of Object as the prefab, so a component prefab yields
		// a component, and its gameObject is used.
		return (o is GameObject g ? g : ((Component)o).gameObject).GetComponent<T>();
	}

	/// <summary>
	/// Enemy prefabs come from Spider Spawn 1's list indexed by EnemyType, so that list's order
	/// must follow the enum.
	/// </summary>
	static T Place<T>(EnemyType type, Vector3 at) where T : Component { return Make<T>(Play.Get<Spawn>("Spider Spawn 1").enemies[(int)type], at); }

	// Sent where the wave manager sends turrets, miners and laser bots.
	static T Send<T>(Object prefab) where T : Component { return Make<T>(prefab, Waves.transform.position); }

	/// <summary>
	/// Matches names exactly, so tests look for clones by their "(Clone)" suffix.
	/// </summary>
	static List<Transform> Named(string name) { return Host.All<Transform>().FindAll(t => t.name == name); }

	static int Seen(string name, float seconds)
	{
		var seen = new HashSet<Transform>();
		// Counts distinct objects over seconds × 60 frames, so a short-lived bullet still counts
		// once after it is gone. Half a second runs 30 frames.
		for (int i = 0; i < seconds * 60; i++) { Host.Frame(); seen.UnionWith(Named(name)); }
		return seen.Count;
	}

	// Lays a C4 charge north of the player and steps back; returns where it lies.
	static Vector3 Charge(Player p)
	{
		// Slot 6 holds the C4.
		Arm<C4>(p, 6);
		Input.SetMouse(400, 500);
		Host.Wait(0.3f);
		Play.Press("Shoot");
		// Backing south for 0.6 s moves the player away from the charge before any test detonates
		// it.
		Input.SetAxis("Vertical", -1);
		Host.Wait(0.6f);
		Input.SetAxis("Vertical", 0);
		// Reads only the first charge, so callers expect exactly one to be lying.
		return Host.All<Charges>()[0].transform.position;
	}

	/// <summary>
	/// Right mouse button. The short wait lets the blasts land before tests read their results.
	/// </summary>
	static void Detonate() { Input.Click(1); Host.Wait(0.05f); }

	[Fact]
	public void OnScreenSpawnHandsAmmoOnOffScreenSpawnsOneEnemyASecond()
	{
		Play.Load("Topdown");   // wave 1: one spider for each of the three spider spawns
		Spawn near = Play.Get<Spawn>("Spider Spawn 3"), east = Play.Get<Spawn>("Spider Spawn 1"), west = Play.Get<Spawn>("Spider Spawn 2");
		Host.Wait(0.5f);
		// The spawn in view gets no ammo, and its spider goes to the two off-screen spawns, which
		// share all three.
		Assert.Equal(0, near.ammo);
		Assert.Equal(3, east.ammo + west.ammo);
		// Spiders then appear one a second: two by about 2.1 s and three by 3.1 s, with none after
		// the ammo runs out.
		Host.Wait(1.6f);
		Assert.Equal(2, Host.All<AISpider>().Count);
		Host.Wait(1f);
		Assert.Equal(3, Host.All<AISpider>().Count);
		Host.Wait(2f);
		Assert.Equal(3, Host.All<AISpider>().Count);
	}

	[Fact]
	public void SpawnInViewWithNoOtherPointOfItsTypeHoldsItsAmmoUntilOutOfView()
	{
		Player p = Quiet();
		Spawn elite = Play.Get<Spawn>("Elite Spider Spawn 1");   // the only one of its type, at (30, 22)
		elite.ammo = 1;
		// From (25, 15) the spawn at (30, 22) stays in view for the whole 2.5 s. At the origin it
		// is out of view, and the spider comes within a second.
		p.transform.position = new Vector3(25, 0, 15);
		Host.Wait(2.5f);
		Assert.Empty(Host.All<AISpider>());
		p.transform.position = Vector3.zero;
		Host.Wait(1f);
		Assert.Single(Host.All<AISpider>());
	}

	[Fact]
	public void PistolFiresOneShotPerPress()
	{
		Quiet();
		Host.Wait(0.25f);
		Input.Hold("Shoot");
		// Seen counts distinct clones, so a bullet living through the half second counts once. A
		// second bullet would mean the pistol fires on hold.
		Assert.Equal(1, Seen("Bullet(Clone)", 0.5f));
		Input.Release("Shoot");
		Play.Press("Shoot");
		// Named counts bullets alive right now, so the first bullet must still exist for the total
		// to be two.
		Assert.Equal(2, Named("Bullet(Clone)").Count);
	}

	[Fact]
	public void SmgFiresWhileHeldAtItsLevelsRate()
	{
		MachineGun smg = Arm<MachineGun>(Quiet(), 1);
		Input.Hold("Shoot");
		float rate = smg.levelAttributes[0].fireRate;   // a shot on the first frame past each interval
		// Each shot waits the rate plus up to one frame. Over 2 s at a rate of 0.1, that gives
		// between 2 / (0.1 + 0.0167) ≈ 17.1 and 21 shots.
		Assert.InRange(Seen("Bullet(Clone)", 2), 2 / (rate + 1 / 60f), 2 / rate + 1);
	}

	[Fact]
	public void ShotgunFiresItsLevelsPelletsPerPress()
	{
		Shotgun shotgun = Arm<Shotgun>(Quiet(), 2);
		Host.Wait(0.8f);
		Input.Hold("Shoot");
		// One second of holding fits only one press's pellets, so the count equals the level's
		// pellets.
		Assert.Equal(shotgun.levelAttributes[0].pellets, Seen("Bullet(Clone)", 1));
	}

	[Fact]
	public void MissileLauncherFiresMissileWithRearBlast()
	{
		MissileLauncher launcher = Arm<MissileLauncher>(Quiet(), 4);
		Host.Wait(1f);
		Play.Press("Shoot");
		Host.Frame();
		Assert.Single(Named("Missile(Clone)"));
		Assert.True(launcher.rearParticles.particleCount > 0);
	}

	[Fact]
	public void MinigunWhirrsAndSpinsUpBeforeFiring()
	{
		Minigun minigun = Arm<Minigun>(Quiet(), 5);
		Input.Hold("Shoot");
		Host.Frame();
		// whirrs[0] plays on hold as the spin-up clip, and whirrs[1] plays on release.
		Assert.Equal(minigun.whirrs[0], minigun.audio.clip);
		// No bullets in the first 0.9 s of holding, then more than five in the next 0.5 s.
		Assert.Equal(0, Seen("Bullet(Clone)", 0.9f));
		Assert.True(Seen("Bullet(Clone)", 0.5f) > 5);
		Input.Release("Shoot");
		Host.Frame();
		Assert.Equal(minigun.whirrs[1], minigun.audio.clip);
	}

	[Fact]
	public void MinigunHalvesWalkingAndBlocksSprintUntilUpgraded()
	{
		Player p = Quiet();
		Arm<Minigun>(p, 5);
		Input.SetAxis("Horizontal", -1);
		Input.Hold("Sprint");
		Host.Wait(0.6f);
		Assert.InRange(p.rigidbody.velocity.magnitude, 3.8f, 4.2f);   // half of 8 units a second
		Input.Release("Sprint");
		// A second award raises the minigun's level. After that, sprint reaches 12, one and a half
		// times the unslowed walk of 8.
		p.UpgradeWeapon(p.weapons[5]);
		Host.Frame();
		Input.Hold("Sprint");
		Host.Wait(0.6f);
		Assert.InRange(p.rigidbody.velocity.magnitude, 11.5f, 12.5f);
	}

	[Fact]
	public void GrenadesStickFromStickGrenadeLevelMin()
	{
		Player p = Quiet();
		GrenadeLauncher launcher = Arm<GrenadeLauncher>(p, 7);
		p.UpgradeWeapon(p.weapons[7]);
		// Two awards leave the launcher one level short of sticky grenades, so the first shot is a
		// plain one.
		Assert.Equal(launcher.stickGrenadeLevelMin - 1, launcher.currentLevel);
		Host.Wait(0.6f);
		Play.Press("Shoot");
		Assert.Single(Named("Grenade(Clone)"));
		// One more level fires a sticky grenade. The plain one is still live, so each name counts
		// one.
		p.UpgradeWeapon(p.weapons[7]);
		Host.Wait(0.5f);
		Play.Press("Shoot");
		Assert.Single(Named("Grenade(Clone)"));
		Assert.Single(Named("Sticky Grenade(Clone)"));
	}

	[Fact]
	public void C4LaysUpToItsLiveLimitAndRightClickDetonatesAll()
	{
		C4 c4 = Arm<C4>(Quiet(), 6);
		Input.Hold("Shoot");
		Host.Wait(1.5f);
		Input.Release("Shoot");
		// Holding for 1.5 s would lay more charges, but the live count stops at the level's cache.
		Assert.Equal(c4.levelAttributes[0].cache, Host.All<Charges>().Count);
		Detonate();
		// Each charge bursts into its own Big Explosion, and one right click clears them all.
		Assert.Equal(c4.levelAttributes[0].cache, Named("Big Explosion(Clone)").Count);
		Assert.Empty(Host.All<Charges>());
	}

	[Fact]
	public void BurningOilPuddleSpreadsFireToTheNext()
	{
		Player p = Quiet();
		Arm<BarrelWeapon>(p, 8);
		Host.Wait(0.3f);
		Play.Press("Shoot");
		// By Aim's mapping, (100, 300) is 15 units west, so the second oil lands west of the
		// player.
		Input.SetMouse(100, 300);
		Host.Wait(0.35f);
		Play.Press("Shoot");   // 1.1 south and 1.1 west of the player
		List<Transform> puddles = Named("Oil Puddle(Clone)");
		Assert.Equal(2, puddles.Count);
		Arm<Flamethrower>(p, 3);
		Input.SetMouse(400, 100);   // at the south puddle only
		Input.Hold("Shoot");
		Host.Wait(0.5f);
		// Only the south puddle was flamed, so fire on the west one shows that it spread.
		Assert.All(puddles, t => Assert.True(t.GetComponent<FireSpreadPoint>().fire.emit));
	}

	[Fact]
	public void SpiderInChemicalsMovesAtAThirdForFiveSeconds()
	{
		Player p = Quiet();
		// Slot 9 holds the chemicals.
		Arm<BarrelWeapon>(p, 9);
		Host.Wait(0.3f);
		Play.Press("Shoot");
		Input.SetAxis("Vertical", 1);   // off north: the spider follows through the puddle
		Host.Wait(2.5f);
		Input.SetAxis("Vertical", 0);
		// The spider starts 8 units south and must cross the puddle on its way to the player.
		Rigidbody spider = Place<Rigidbody>(EnemyType.Spider, new Vector3(0, 0.1f, -8));
		// Steps until the spider passes z -2.45, or for at most 180 frames.
		for (int i = 0; i < 180 && spider.position.z < -2.45f; i++) Host.Frame();
		Host.Wait(1f);
		// A third of 6 is checked at 1 s and again at 4.5 s after crossing, then full speed is
		// checked at 6 s, once the five seconds are over.
		Assert.InRange(spider.velocity.magnitude, 1.8f, 2.2f);   // full speed is 6 units a second
		Host.Wait(3.5f);
		Assert.InRange(spider.velocity.magnitude, 1.8f, 2.2f);
		Host.Wait(1.5f);
		Assert.InRange(spider.velocity.magnitude, 5.7f, 6.3f);
	}

	[Fact]
	public void FlamesReachByLevelAndBurnASpiderToDeath()
	{
		Flamethrower flamethrower = Arm<Flamethrower>(Quiet(), 3);
		Input.Hold("Shoot");
		Host.Frame();
		Assert.True(flamethrower.flames.emit);
		// Starting 12 units south puts the spider beyond the flames' reach, so it walks into them.
		Transform spider = Place<Transform>(EnemyType.Spider, new Vector3(0, 0.1f, -12));
		AISpider ai = spider.GetComponent<AISpider>();
		FireSpreadPoint point = spider.Find("ExtraCollider").GetComponent<FireSpreadPoint>();
		// Steps until the first damage, since 15 is the spider's starting hp.
		for (int i = 0; i < 180 && ai.hp == 15; i++) Host.Frame();
		// 10 units a second for the level's 0.5 s flame life, nozzle to the 0.6 collider
		Assert.InRange(flamethrower.flames.transform.position.z - spider.position.z, 5.5f, 5.75f);
		// Fire catches on its collider within 0.1 s, and the spider burns to zero within another
		// half second.
		Host.Wait(0.1f);
		Assert.True(point.hasFire);
		Host.Wait(0.5f);
		Assert.True(ai.hp <= 0);
		Input.Release("Shoot");
		Host.Frame();
		Assert.False(flamethrower.flames.emit);
		// The flames spread about the weapon's facing by the level's inaccuracy, 3 at level 3.
		flamethrower.SendMessage("Upgrade");
		flamethrower.SendMessage("Upgrade");
		Input.Hold("Shoot");
		float widest = 0;
		// Keeps the widest angle between the flames' facing and the weapon's facing over 60
		// frames.
		for (int i = 0; i < 60; i++) { Host.Frame(); widest = Mathf.Max(widest, Vector3.Angle(flamethrower.flames.transform.rotation * Vector3.forward, flamethrower.transform.rotation * Vector3.forward)); }
		Assert.InRange(widest, 1, 3.1f);
	}

	[Fact]
	public void MissileBurstsWhereItHitsHurtsPlayerAnEighthByDistancePushesGrowsAndGoes()
	{
		Player p = Quiet();
		p.transform.position = new Vector3(6, 0, -6);   // facing Block SE's west face at x 8.5
		Arm<MissileLauncher>(p, 4);
		// (700, 300) is 15 units east.
		Input.SetMouse(700, 300);
		Host.Wait(1f);
		Play.Press("Shoot");
		// Waits at most 30 frames for the burst to appear.
		for (int i = 0; i < 30 && Named("Missile Burst(Clone)").Count == 0; i++) Host.Frame();
		Transform burst = Named("Missile Burst(Clone)")[0];
		Assert.InRange(burst.position.x, 8.2f, 8.31f);   // the face less the missile's 0.2 radius
		Assert.Equal(-0.17f, burst.position.y, 3);
		// d runs from the player's collider surface to the burst centre. With d = 2, the expected
		// hp is 100 − 60 × 0.5 / 8 = 96.25.
		float d = Vector3.Distance(p.collider.ClosestPointOnBounds(burst.position), burst.position);
		Host.Frame();
		Assert.Equal(100 - 60 * (1 - d / 4) / 8, p.hp, 3);   // damage 60 over radius 4
		// The push is away from the burst, which means westwards.
		Assert.True(p.rigidbody.velocity.x < -1);
		Host.Wait(0.1f);
		Assert.True(burst.localScale.x > 2);
		Host.Wait(2f);
		// Unity's destroyed-object equality makes burst == null true once the burst is gone.
		Assert.True(burst == null);
	}

	[Fact]
	public void BarrelHitTwiceAtOnceExplodesOnce()
	{
		Player p = Quiet();
		p.transform.position = new Vector3(2.5f, 0, -3);   // west of Barrel 1 at (5, -3)
		Arm<C4>(p, 6);
		// Aiming east lays both charges towards the barrel.
		Input.SetMouse(700, 300);
		Host.Wait(0.3f);
		Input.Hold("Shoot");
		Host.Wait(0.4f);
		Input.Release("Shoot");
		Assert.Equal(2, Host.All<Charges>().Count);
		Detonate();
		Assert.Null(Play.Obj("Barrel 1"));
		// Two blasts come from the charges and one from the barrel. Although both charges hit it
		// at once, the barrel bursts only once.
		Assert.Equal(3, Named("Big Explosion(Clone)").Count);
	}

	[Fact]
	public void SpiderInSightChasesAndBitesFiveEveryHalfSecond()
	{
		Player p = Quiet();
		AISpider spider = Place<AISpider>(EnemyType.Spider, new Vector3(0, 0.1f, -6));
		// Waits up to 180 frames for the first bite.
		for (int i = 0; i < 180 && p.hp == 100; i++) Host.Frame();
		Assert.True(spider.attacking);
		Assert.Equal(95, p.hp);
		// 0.75 s covers the half-second bite interval with some slack.
		Host.Wait(0.75f);
		Assert.Equal(90, p.hp);
	}

	[Fact]
	public void SpiderBehindABlockFollowsWaypointsUntilItSeesPlayer()
	{
		Quiet();
		// (16, 9.6) lies behind Block NE, out of the player's sight.
		AISpider spider = Place<AISpider>(EnemyType.Spider, new Vector3(16, 0.1f, 9.6f));
		Host.Wait(0.2f);
		Assert.False(spider.attacking);
		Assert.Equal("Block NE", spider.curWayPoint.transform.root.name);
		Host.Wait(4f);
		Assert.True(spider.attacking);
		// One that starts beside a waypoint (Block NW's at -7, 9) in sight of the player chases at once.
		AISpider near = Place<AISpider>(EnemyType.Spider, new Vector3(-6.5f, 0.1f, 9));
		// Two frames are all it needs.
		Host.Frame();
		Host.Frame();
		Assert.True(near.attacking);
	}

	[Fact]
	public void SpidersKilledPayFiveEliteTenAndSplat()
	{
		Vector3 at = Charge(Quiet());
		// Both enemies are set 1.2 units either side of the charge, inside its blast.
		AISpider spider = Place<AISpider>(EnemyType.Spider, at + new Vector3(1.2f, 0.1f, 0));
		Place<AISpider>(EnemyType.EliteSpider, at + new Vector3(-1.2f, 0.1f, 0));
		Detonate();
		// On death the spider's mesh takes its splat material.
		Assert.Equal(spider.splat, spider.mesh.sharedMaterial);
		Assert.Equal(3, Play.Get<Combo>("Combo1").multiplier);
		// Five for the spider plus ten for the elite.
		Assert.Equal(15, Pay.money);
		Assert.Equal(15, Pay.points);
	}

	[Fact]
	public void BombChargesStillPlayerAndRamsForTwenty()
	{
		Player p = Quiet();
		Rigidbody bomb = Place<Rigidbody>(EnemyType.Bomb, new Vector3(0, 0.1f, -5));
		Host.Wait(0.4f);
		Assert.InRange(bomb.position.z, -5f, -4.8f);   // winding up, it hardly moves
		// A ram fast enough that the bomb's two colliders would touch in one step hurts once.
		bomb.transform.position = new Vector3(0, 0.1f, -1.15f);
		// A hit of 20 leaves 80. Money stays 0 because the bomb is not killed by the ram.
		bomb.velocity = Vector3.forward * 20;
		Host.Wait(1f);
		Assert.Equal(80, p.hp);
		Assert.Equal(0, Pay.money);
	}

	[Fact]
	public void BombsKilledPayFifteenEliteTwentyFive()
	{
		Vector3 at = Charge(Quiet());
		Place<AIBomb>(EnemyType.Bomb, at + new Vector3(1.2f, 0.1f, 0));
		Place<AIBomb>(EnemyType.EliteBomb, at + new Vector3(-1.2f, 0.1f, 0));
		Detonate();
		// 15 + 25 = 40.
		Assert.Equal(40, Pay.money);
	}

	[Fact]
	public void SnakesKilledByExplosionPayFifteenEliteTwentyFive()
	{
		Player p = Quiet();
		AISnake[] snakes = { Place<AISnake>(EnemyType.Snake, new Vector3(10, 0, -10)), Place<AISnake>(EnemyType.EliteSnake, new Vector3(-10, 0, -10)) };
		Host.Frame();
		foreach (AISnake snake in snakes)
		{
			snake.hp = 5;   // wounded: a bullet's burst at its head finishes it
			// The pistol bullet's explosion prefab is made 0.8 units ahead of each snake's origin.
			Make<Explosion>(p.weapons[0].GetComponent<Pistol>().bullet.GetComponent<PaintBall>().explosionPrefab, snake.transform.TransformPoint(new Vector3(0, 0, 0.8f)));
		}
		Host.Wait(0.05f);
		// Both snakes and all their segments go, paying 15 + 25.
		Assert.Empty(Host.All<AISnake>());
		Assert.Empty(Host.All<SnakeSegment>());
		Assert.Equal(40, Pay.money);
		Assert.Equal(40, Pay.points);
	}

	[Fact]
	public void SnakeTouchHurtsHalfAStep()
	{
		Player p = Quiet();
		// At 1.05 units south, the snake touches the player.
		Place<AISnake>(EnemyType.Snake, new Vector3(0, 0, -1.05f));
		Host.Frame();
		Assert.Equal(100, p.hp);   // first touch
		Host.Frame();
		Assert.Equal(99.5f, p.hp);
	}

	[Fact]
	public void MinerSurfacesPlantsMinesAndDigsAway()
	{
		Quiet();
		Transform miner = Send<AIMiner>(Waves.miner).transform;
		Host.Wait(1.5f);
		Assert.Empty(Named("Mole Hill(Clone)"));   // 2 to 4 s below before it breaks through
		Host.Wait(3f);
		Assert.Single(Named("Mole Hill(Clone)"));
		Host.Wait(10f);   // 5 to 6 s rising, then mines every 2 s from 2 s after
		Assert.Equal(0, miner.position.y);
		// Once surfaced, the miner's rigidbody is no longer kinematic.
		Assert.False(miner.rigidbody.isKinematic);
		Assert.True(Named("Mine(Clone)").Count >= 2);
		Host.Wait(18f);   // 10 s about, then 12 s digging down
		Assert.True(miner == null);
	}

	[Fact]
	public void MineThePlayerSetsOffHurtsItPushesABarrelAndShowsHeat()
	{
		Player p = Quiet();
		// The mine prefab is taken from the miner the wave manager sends.
		Mine mine = Make<Mine>(Waves.miner.GetComponent<AIMiner>().mine, new Vector3(3, 0, 0));
		Transform barrel = Play.Obj("Barrel 1").transform;   // at (5, -3)
		Vector3 from = barrel.position;
		// Walking east from the origin runs into the mine at (3, 0, 0).
		Input.SetAxis("Horizontal", 1);
		for (int i = 0; i < 120 && p.hp == 100; i++) Host.Frame();
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(100 - mine.damage, p.hp);
		Host.Wait(0.5f);
		// The barrel's flat movement along the direction from the mine must exceed 0.05.
		Vector3 moved = barrel.position - from, away = from - mine.transform.position;
		moved.y = away.y = 0;
		Assert.True(Vector3.Dot(moved, away.normalized) > 0.05f);
		Assert.Equal(mine.splat, mine.mesh.sharedMaterial);
		Assert.True(mine.heat.active);
		Assert.True(mine.heat.transform.localScale.x > 1.5f);
	}

	[Fact]
	public void TurretDropsOnSkySpawnShootsPlayerAndPaysThirty()
	{
		Player p = Quiet();
		AITurret turret = Send<AITurret>(Waves.turret);
		Host.Wait(1.2f);
		// The sky spawn the turret takes is inactive by 1.2 s.
		Assert.False(turret.mySpawn.active);
		Host.Wait(3f);
		Vector3 sky = turret.mySpawn.transform.position;
		// After landing, the turret sits on the floor at its sky spawn's x and z.
		Assert.Equal(new Vector3(sky.x, 0, sky.z), turret.transform.position);
		Assert.True(p.hp < 100);
		Assert.Equal(0, (100 - p.hp) % 3);   // bullets of 3
		Arm<MissileLauncher>(p, 4);
		Input.Hold("Shoot");
		// Re-aims every frame as the turret moves, for up to 600 frames. The turret reads false
		// once destroyed.
		for (int i = 0; i < 600 && turret; i++) { Aim(turret.transform.position); Host.Frame(); }
		Assert.True(turret == null);
		Assert.Equal(30, Pay.money);
	}

	// Whatever drops on a sky spawn lands on open floor, clear of blocks and barrels.
	[Fact]
	public void EverySkySpawnIsOverOpenFloor()
	{
		Quiet();
		// Checks a sphere of radius 1, half a unit up, at the ground point under each
		// SkySpawn-tagged object.
		foreach (GameObject sky in GameObject.FindGameObjectsWithTag("SkySpawn"))
			Assert.Empty(Physics.OverlapSphere(new Vector3(sky.transform.position.x, 0.5f, sky.transform.position.z), 1));
	}

	[Fact]
	public void SlimeChainTakesFullDamageAtItsEndBleedsElsewhereAndPaysFifteenAPiece()
	{
		Vector3 at = Charge(Quiet(true));
		// Slimes 1 to 3 go 1.2, 2.4 and 3.6 north of the charge, and the tail goes at 4.8.
		for (int i = 1; i <= 3; i++) Play.Obj("Slime " + i).transform.position = at + new Vector3(0, 0.1f, 1.2f * i);
		Play.Obj("Slime Tail").transform.position = at + new Vector3(0, 0.1f, 4.8f);
		AISlime head = Play.Get<AISlime>("Slime 1"), end = Play.Get<AISlime>("Slime 3");
		Detonate();
		Assert.Equal(end.splat, end.mesh.sharedMaterial);
		Assert.Null(Play.Obj("Slime Tail"));
		Assert.InRange(head.hp, 0.1f, 19.9f);   // a tenth of the blast
		Assert.NotEmpty(Named("Slime Blood(Clone)"));
		// Only the end died, paying 15.
		Assert.Equal(15, Pay.money);
		Play.Press("Shoot");   // the head is the chain's end now
		Vector3 second = Host.All<Charges>()[0].transform.position;
		// Waits until the head comes within 1.5 of the new charge.
		for (int i = 0; i < 180 && Vector3.Distance(head.transform.position, second) > 1.5f; i++) Host.Frame();
		Detonate();
		Assert.Equal(head.splat, head.mesh.sharedMaterial);
		Assert.Null(Play.Obj("Slime 2"));
		// The second kill brings money and points to 30 each.
		Assert.Equal(30, Pay.money);
		Assert.Equal(30, Pay.points);
		// A wounded head and the end die to one blast; the head passes death on to the end,
		// which has paid already.
		at = Charge(Quiet(true));
		for (int i = 1; i <= 3; i++) Play.Obj("Slime " + i).transform.position = at + new Vector3(0, 0.1f, 1.2f * i);
		Play.Obj("Slime Tail").transform.position = at + new Vector3(0, 0.1f, 4.8f);
		Play.Get<AISlime>("Slime 1").hp = 0.1f;
		Detonate();
		Assert.Equal(30, Pay.money);
		// A segment with no hinge of its own dies into a splat; a copy of it that starts beside a
		// waypoint (Block NW's at -7, 9) in sight of the player chases at once.
		at = Charge(Quiet(true));
		AISlime lone = Play.Get<AISlime>("Slime 1");
		// With its hinge gone, Slime 1 stands alone.
		Object.Destroy(lone.hingeJoint);
		Host.Frame();
		AISlime fresh = Make<AISlime>(lone.gameObject, new Vector3(-6.5f, 0.1f, 9));
		fresh.attacking = false;   // as a new one starts
		Host.Frame();
		Host.Frame();
		Assert.True(fresh.attacking);
		// Moved into the charge's blast only after the copy has been checked.
		lone.transform.position = at + new Vector3(0, 0.1f, 1.2f);
		Detonate();
		Assert.Equal(lone.splat, lone.mesh.sharedMaterial);
	}

	[Fact]
	public void LaserBotDropsShootsWandersAndDiesOnlyWithoutLasersForHealthAnd2000()
	{
		Player p = Quiet();
		AILaserBot bot = Send<AILaserBot>(Waves.laserBot);
		LaserBotLaser laser = bot.lasers[0].GetComponent<LaserBotLaser>();
		Host.Wait(1.5f);
		// The one sky spawn of the 48 left inactive is where the bot dropped.
		Vector3 sky = Enumerable.Range(1, 48).Select(i => Play.Obj("Sky Spawn " + i)).Single(g => !g.active).transform.position;
		Assert.Equal(sky.x, bot.transform.position.x);   // dropped straight to the floor
		Assert.Equal(sky.z, bot.transform.position.z);
		Assert.InRange(bot.transform.position.y, -0.05f, 0.05f);
		Host.Wait(2f);
		// Bullets fly before the lasers show. The flare and damage strip are on by 8 s.
		Assert.False(laser.flareGO.active);
		Assert.NotEmpty(Named("Turret Bullet(Clone)"));
		Host.Wait(6f);
		Assert.True(laser.flareGO.active);
		Assert.True(laser.damageStrip.active);
		Host.Wait(8f);
		Assert.InRange(bot.transform.position.y, -0.05f, 0.05f);   // landed
		Assert.True(Vector3.Distance(new Vector3(sky.x, 0, sky.z), bot.transform.position) > 1);   // wandered
		// Fires the pistol every 15 frames at the bot, until a bullet burst lands within 1.5 of it
		// or 300 frames pass.
		for (int i = 0; i < 300 && !Named("Bullet Burst(Clone)").Any(b => Vector3.Distance(b.position, bot.transform.position) < 1.5f); i++)
		{
			Aim(bot.transform.position);
			if (i % 15 == 0) Input.Press("Shoot");
			Host.Frame();
		}
		Host.Frame();
		Assert.Equal(100, bot.hp);   // a bullet's burst at the body while the lasers stand
		Arm<MissileLauncher>(p, 4);
		Input.Hold("Shoot");
		Vector3 last = bot.transform.position;
		// last keeps the bot's final position, since a destroyed bot can no longer be read.
		for (int i = 0; i < 900 && bot; i++) { last = bot.transform.position; Aim(last); Host.Frame(); }
		Assert.True(bot == null);
		Assert.True(Vector3.Distance(Named("Health Pack(Clone)").Single().position, last) < 0.5f);
		Assert.Equal(2000, Pay.money);
	}

	[Fact]
	public void HealthPackGivesHalfMaxHpBelowHalfHealthAndGoes()
	{
		Player p = Quiet();
		Make<HealthPack>(Waves.health, Waves.health.position);   // as every tenth wave drops it, at (8, -8)
		// 30 is below half of 100, so the pack adds 50.
		p.hp = 30;
		// Walking south-east from the origin reaches (8, -8).
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", -1);
		for (int i = 0; i < 180 && Named("Health Pack(Clone)").Count > 0; i++) Host.Frame();
		Assert.Empty(Named("Health Pack(Clone)"));
		Assert.Equal(80, p.hp);
	}

	[Fact]
	public void BitsCrumpleBloodFadesInWheelsSpin()
	{
		Quiet();
		// The bits and blood are made at (0, 0, -30), well away from the player.
		MeshFilter bits = Make<Transform>(Play.Get<Barrel>("Barrel 1").explosion, new Vector3(0, 0, -30)).Find("Bits").GetComponent<MeshFilter>();
		Renderer tear = Make<Renderer>(Play.Get<AISlime>("Slime 1").blood, new Vector3(0, 0, -30));
		Transform wheel = Send<AITurret>(Waves.turret).transform.Find("Wheel");
		Host.Frame();
		Assert.Equal(10f, wheel.eulerAngles.x, 1);   // 10 degrees a frame
		int first = Time.frameCount;
		Host.Wait(1f);
		Assert.True(Vector3.Angle(wheel.localRotation * Vector3.up, Quaternion.Euler(10 * (Time.frameCount - first + 1), 0, 0) * Vector3.up) < 0.5f);   // on past 90
		// The instance mesh is deformed while the shared mesh keeps its vertices.
		Assert.NotEqual(bits.sharedMesh.vertices, bits.mesh.vertices);
		Assert.InRange(tear.material.color.a, 0.45f, 0.65f);   // 0.55 a second
		Host.Wait(1f);
		// The blood reaches full alpha by about 2 s and stops emitting.
		Assert.True(tear.material.color.a >= 1);
		Assert.False(tear.GetComponent<ParticleEmitter>().emit);
	}

	[Fact]
	public void SplatBatchBakesA256Block()
	{
		Play.Load("Topdown");
		GameObject batch = Play.Obj("SplatBatch");
		batch.GetComponent<StaticBatcher>().Batch();
		var colors = new Color[256 * 256];
		// Red holds a pixel's x and green its y, so every pixel in the block is distinct.
		for (int i = 0; i < colors.Length; i++) colors[i] = new Color(i % 256 / 255f, i / 256 / 255f, 0.5f, 1);
		batch.GetComponent<BakeSplat>().Batch(colors, new Vector2(512, 1024));
		var texture = (Texture2D)batch.renderer.material.mainTexture;
		// Offset (512, 1024) puts colors[0] at that pixel and colors[65535] at (767, 1279). x 768
		// lies outside the block and stays clear.
		Assert.Equal(colors[0], texture.GetPixel(512, 1024));
		Assert.Equal(colors[65535], texture.GetPixel(767, 1279));
		Assert.Equal(new Color(), texture.GetPixel(768, 1024));
		batch.GetComponent<BakeSplat>().Batch(colors, new Vector2(0, 0));   // a second bake keeps the first
		Assert.Same(texture, batch.renderer.material.mainTexture);
		Assert.Equal(colors[65535], texture.GetPixel(767, 1279));
		Assert.Equal(colors[65535], texture.GetPixel(255, 255));
	}
}
