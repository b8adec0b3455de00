/*
 * xUnit tests of game flow across the Help, Topdown and Death scenes: menus, the begin banner,
 * waves and the shop, weapon picking and awards, scoring and combos, pain effects, pausing and
 * quality. Most tests drive input, or send the messages the game objects take, such as
 * IncreasePoints and Hurt. They then read GUIText and GUITexture state through Text and Play.Get.
 * Fight plays the pistol against the nearest spider until a condition holds, which is how tests
 * reach wave ends and payouts. Settings outside the scene, such as quality level, full screen and
 * Console output, are set back by the tests that change them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
	static string Text(string name) { return Play.Get<GUIText>(name).text; }
	/// <summary>
	/// Sums ammo over every spawn of one type, giving a wave's count rather than one spawn's.
	/// </summary>
	static int Ammo(WaveManager wm, EnemyType type) { return wm.allSpawns.Where(s => s.enemyType == type).Sum(s => s.ammo); }
	/// <summary>
	/// Adds points without any kill by sending IncreasePoints to the MoneyCount object.
	/// </summary>
	static void Points(int n) { Play.Obj("MoneyCount").SendMessage("IncreasePoints", n); }

	/// <summary>Aims at the nearest living spider and fires the pistol five times a second until done() or 40 s of frames.</summary>
	static void Fight(Func<bool> done)
	{
		for (int f = 0; f < 2400 && !done(); f++)
		{
			// Only spiders with a rigidbody count as living. "Nearest" means closest to the world
			// origin, not to the player.
			AISpider e = Host.All<AISpider>().Where(s => s.rigidbody).OrderBy(s => s.transform.position.sqrMagnitude).FirstOrDefault();
			// Puts the mouse on the spider's screen point through the main camera, and presses
			// every 12 frames, which is five times a second at 60 frames.
			if (e) { Vector3 p = Camera.main.WorldToScreenPoint(e.transform.position); Input.SetMouse(p.x, p.y); if (f % 12 == 0) Input.Press("Shoot"); }
			Host.Frame();
		}
	}

	[Fact]
	public void TwoClicksOnHelpLoadTopdown()
	{
		Play.Load("Help");
		// The first click shows the second help page, and the next one loads Topdown.
		Play.Click(400, 300);
		Assert.True(Play.Get<GUITexture>("Help2").enabled);
		Play.Click(400, 300);
		Assert.Equal("Topdown", Application.loadedLevelName);
	}

	[Fact]
	public void BeginBannerHoldsThreeSecondsThenFadesOut()
	{
		Play.Load("Topdown");
		GUIText begin = Play.Get<GUIText>("Begin");
		Assert.Equal("Begin!", begin.text);
		// Alpha is 1 at 2.9 s and between 0.5 and 0.95 at 3.4 s, and the text is disabled by 5.4
		// s.
		Host.Wait(2.9f);
		Assert.Equal(1, begin.material.color.a);
		Host.Wait(0.5f);
		Assert.InRange(begin.material.color.a, 0.5f, 0.95f);
		Assert.True(begin.enabled);
		Host.Wait(2);
		Assert.False(begin.enabled);
	}

	[Fact]
	public void ClearingTheLastWaveShowsEndTextThenSendsTheThirdWavesCounts()
	{
		Play.Load("Topdown");
		WaveManager wm = Play.Get<WaveManager>("WaveManager");
		Assert.Equal(3, Ammo(wm, EnemyType.Spider));
		Assert.Equal(0, Ammo(wm, EnemyType.Bomb));
		Assert.Equal(2, Host.All<AIMiner>().Count);
		wm.currentWave = wm.WaveData.Length;
		Fight(() => wm.waveEndText.enabled);
		Assert.Equal("Wave Complete!", wm.waveEndText.text);
		// The shop stays shut while the end text shows.
		Assert.False(wm.shop.active);
		Fight(() => wm.shop.active);
		// After the last wave, the manager goes on with the third wave's counts, and currentWave
		// reads 3.
		Assert.Equal(3, wm.currentWave);
		Assert.Equal(new[] { 9, 4, 2, 1, 1, 1 }, new[] { EnemyType.Spider, EnemyType.Bomb, EnemyType.Snake, EnemyType.EliteSpider, EnemyType.EliteBomb, EnemyType.EliteSnake }.Select(t => Ammo(wm, t)));
		Assert.Equal(2, Host.All<AITurret>().Count);
		Assert.Equal(2, Host.All<AILaserBot>().Count);
	}

	[Fact]
	public void ClearingTheTenthWaveSpawnsAHealthPackAndSaysSo()
	{
		Play.Load("Topdown");
		WaveManager wm = Play.Get<WaveManager>("WaveManager");
		// Setting 10 makes the wave being fought the tenth.
		wm.currentWave = 10;
		Fight(() => wm.shop.active);
		Assert.NotNull(Play.Obj("Health Pack(Clone)"));
		Assert.Equal("Health Pack Spawned!", Text("Begin"));
		Assert.Equal(33, Ammo(wm, EnemyType.Spider));
	}

	[Fact]
	public void AxesMoveSprintRunsOnStaminaPlayerFacesMouseCameraFollows()
	{
		Play.Load("Topdown");
		Player player = Play.Get<Player>("Player");
		Transform p = player.transform, cam = Play.Obj("Main Camera").transform;
		// (700, 300) faces east. Moving north for 1 s covers 6 to 8.5 units, and the camera trails
		// up to 0.2 behind at height 20.
		Input.SetMouse(700, 300);
		Input.SetAxis("Vertical", 1);
		Host.Wait(1);
		Assert.InRange(p.position.z, 6, 8.5f);
		Assert.Equal(1, p.forward.x, 2);
		Assert.InRange(cam.position.z, p.position.z - 0.2f, p.position.z);
		Assert.Equal(20, cam.position.y);
		// Walking plays the legs at 1 / 1.5 speed, and sprinting plays them at 1.
		Assert.Equal(1 / 1.5f, player.legs[0]["RightLeg"].speed, 3);
		float z = p.position.z;
		Input.Hold("Sprint");
		Host.Wait(1);
		Assert.InRange(p.position.z - z, 10, 12.5f);
		Assert.Equal(1, player.legs[1]["LeftLeg"].speed);
		// 4.2 s more of sprinting uses up the stamina, so the next second falls back to walking
		// distance.
		Host.Wait(4.2f);
		z = p.position.z;
		Host.Wait(1);
		Assert.InRange(p.position.z - z, 7, 8.5f);
		// (400, 0) is 15 units south. Standing still stops the legs.
		Input.SetMouse(400, 0);
		Input.SetAxis("Vertical", 0);
		Host.Wait(0.5f);
		Assert.Equal(-1, p.forward.z, 2);
		Assert.Equal(0, player.legs[0]["RightLeg"].speed);
	}

	[Fact]
	public void NumberKeysAndNextWeaponPickOwnedSlotsOnly()
	{
		Play.Load("Topdown");
		Player player = Play.Get<Player>("Player");
		// 100 points award the SMG and 200 more the shotgun, so 300 reach slot 2. Only the chosen
		// slot's weapon is active.
		Points(300);
		Host.Wait(2);
		Play.Press("3");
		Host.Frame();
		Assert.Equal("Shotgun", Text("Weapon Name"));
		Assert.Equal("Shotgun Icon", Play.Get<GUITexture>("Weapon Icon").texture.name);
		Assert.Equal("Shotgun Gun", player.gunMat.mainTexture.name);
		Assert.Equal(new[] { false, false, true }, player.weapons.Take(3).Select(w => w.active));
		// Key 5 is slot 4, which is not yet owned, so the shotgun stays.
		Play.Press("5");
		Host.Wait(0.2f);
		Assert.Equal("Shotgun", Text("Weapon Name"));
		// From the shotgun, Next Weapon skips the unowned slots round to the pistol.
		Play.Press("Next Weapon");
		Host.Wait(0.3f);
		Assert.Equal("Pistol", Text("Weapon Name"));
		Play.Press("2");
		Host.Frame();
		Assert.Equal("SMG", Text("Weapon Name"));
		Assert.Equal(new[] { false, true, false }, player.weapons.Take(3).Select(w => w.active));
		// Next Weapon from the last slot goes round to the first.
		Points(4200);
		Host.Wait(2);
		// Key 0 selects slot 9.
		Play.Press("0");
		Host.Frame();
		Assert.Equal("Chemicals", Text("Weapon Name"));
		Play.Press("Next Weapon");
		Host.Wait(0.1f);
		Assert.Equal("Pistol", Text("Weapon Name"));
	}

	[Fact]
	public void PointsThresholdsAwardWeaponsInTurnUntilAllUnlocked()
	{
		Play.Load("Topdown");
		Player player = Play.Get<Player>("Player");
		Assert.Equal("Next Weapon in 100 points", Text("Next Weapon"));
		Points(100);
		Host.Wait(1.5f);
		Assert.Equal("SMG Awarded!", Text("Begin"));
		Assert.Same(player.weapons[1], player.usableWeapons[1]);
		Assert.Null(player.usableWeapons[2]);
		Assert.Equal("Next Weapon in 200 points", Text("Next Weapon"));
		// 100 + 4400 = 4500 points in all unlocks every slot.
		Points(4400);
		Host.Wait(2);
		Assert.Equal("Chemicals Awarded!", Text("Begin"));
		Assert.All(player.usableWeapons, w => Assert.NotNull(w));
		Assert.Equal("All weapons unlocked!", Text("Next Weapon"));
	}

	[Fact]
	public void HurtShowsPainAndShakeThenSpidersKillPlayerAndDeathScreenSubmitsScore()
	{
		Play.Load("Topdown");
		Player player = Play.Get<Player>("Player");
		Points(40);
		player.SendMessage("Hurt", 40);
		// Hurt 40 sets pain to 40, camera shake to 20 and pain alpha to 0.5.
		Assert.Equal(40, player.painAmount);
		Assert.Equal(20, Play.Get<CameraShake>("Main Camera").shake);
		Assert.Equal(0.5f, player.pain.color.a);
		Assert.NotNull(Play.Obj("Blood Splat(Clone)"));
		Host.Wait(1);
		Assert.InRange(player.healthGUIBar.pixelInset.xMax, 129, 131);
		// At 5 hp the spiders finish the player. The loop waits up to 900 frames for the Death
		// scene.
		player.hp = 5;
		for (int i = 0; i < 900 && Application.loadedLevelName == "Topdown"; i++) Host.Frame();
		Assert.Equal("Death", Application.loadedLevelName);
		// One frame lets the Death scene fill in the score.
		Host.Frame();
		Assert.Equal("Final Score: 40", Text("Final Score"));
		// Submitting writes the external call to Console, so stdout is captured and restored in
		// finally.
		TextWriter stdout = Console.Out;
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		try { Play.Click("Submit Score"); }
		finally { Console.SetOut(stdout); }
		Assert.Contains("ExternalCall kongregate.stats.submit(Leaderboards, 40)", screen.ToString());
		Assert.Equal("Help", Application.loadedLevelName);
	}

	[Fact]
	public void KillsPayMoneyAndPointsAndPointsDisplayEasesTowardScore()
	{
		Play.Load("Topdown");
		PointsAndMoney pm = Play.Get<PointsAndMoney>("MoneyCount");
		// Fight stops at the first paid kill.
		Fight(() => pm.money > 0);
		Assert.Equal(5, pm.points);
		Assert.Equal("5", Text("MoneyCount"));
		Assert.Equal("5", Text("Score"));
		// The Points display starts at 0 and eases up to the score within 1.5 s.
		Assert.Equal("0", Text("Points"));
		Host.Wait(1.5f);
		Assert.Equal(Text("Score"), Text("Points"));
	}

	[Fact]
	public void ComboRaisesMultiplierDrainsThenPaysBonusAndShowsFadingText()
	{
		Play.Load("Topdown");
		GameObject combo = Play.Obj("Combo1");
		GUIText end = Play.Get<GUIText>("Combo End");
		Input.SetAxis("Vertical", 1);
		Points(10);
		// Two Increase messages with 10 points each give "20 X3". When the combo drains after
		// about 6 s, the bonus pays 20 × 3 = 60, for 80 in all.
		combo.SendMessage("Increase");
		Host.Wait(2.1f);
		Assert.Equal("Combo Pie 3", combo.guiTexture.texture.name);
		Points(10);
		combo.SendMessage("Increase");
		Host.Frame();
		Assert.Equal("Combo Pie 5", combo.guiTexture.texture.name);
		Assert.Equal("20 X3", Text("Multiplier"));
		Host.Wait(6.1f);
		Assert.Equal(80, Play.Get<PointsAndMoney>("MoneyCount").points);
		Assert.Equal("X3", end.text);
		Assert.Equal(1, end.material.color.a);
		Assert.Equal("", Text("Multiplier"));
		// The end text holds, is partly faded by 10.6 s and is gone by 12.6 s.
		Host.Wait(4.5f);
		Assert.InRange(end.material.color.a, 0.1f, 0.9f);
		Host.Wait(2);
		Assert.True(end.material.color.a <= 0);
		// Kill pays a live combo's bonus at once and ends it, so it is not paid again.
		Points(10);
		combo.SendMessage("Increase");
		Host.Frame();
		combo.SendMessage("Kill");
		Host.Wait(7);
		// 110 shows that Kill's payout counted once and was not paid again when the combo drained.
		Assert.Equal(110, Play.Get<PointsAndMoney>("MoneyCount").points);
	}

	[Fact]
	public void ShopOpensOnWaveClearSellsUpgradesSwapsTabsAndNextWaveResumes()
	{
		Play.Load("Topdown");
		WaveManager wm = Play.Get<WaveManager>("WaveManager");
		Player player = Play.Get<Player>("Player");
		PointsAndMoney pm = Play.Get<PointsAndMoney>("MoneyCount");
		Fight(() => wm.shop.active);
		Host.Frame();
		// The open shop stops time, blurs the camera and hides the weapon name.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Get<BlurEffect>("Main Camera").enabled);
		Assert.False(Play.Get<GUIText>("Weapon Name").enabled);
		int money = pm.money;
		// (192, 432) is the shotgun's tile and (282, 432) the oil's.
		Play.Click(192, 432);
		Assert.Equal("Shotgun", Text("Weapon Title"));
		Assert.Equal("A spread of pellets per shot.", Text("Weapon Description"));
		Assert.Equal("$700", Text("Upgrade Description"));
		Assert.Equal("Not enough money!", Text("No Money"));
		Play.Click("Buy");
		Assert.Null(player.usableWeapons[2]);
		Assert.Equal(money, pm.money);
		// With 1000 the $700 purchase goes through and leaves 300.
		pm.money = 1000;
		Play.Click("Buy");
		Assert.Same(player.weapons[2], player.usableWeapons[2]);
		Assert.Equal(300, pm.money);
		Assert.StartsWith("Current level: 1", Text("Upgrade Description"));
		Assert.Equal("Upgrade", Text("Buy Label"));
		Play.Click("Tab");
		Assert.False(Play.Obj("Weapons").active);
		Play.Click(282, 432);
		Assert.Equal("Oil", Text("Weapon Title"));
		Assert.Equal("$1500", Text("Upgrade Description"));
		Play.Click("Tab");   // the shotgun's slot, shown again, leaves the special's price alone
		Assert.Equal("$1500", Text("Upgrade Description"));
		Play.Click("Tab");
		Play.Click("Shop Quit");
		// Quit only sets Host.quitRequested, which is cleared so the test can go on.
		Assert.True(Host.quitRequested);
		Host.quitRequested = false;
		Play.Click("Next Wave");
		Assert.False(wm.shop.active);
		Assert.Equal(1, Time.timeScale);
		Host.Wait(2);
		// After Next Wave, time runs again and wave 2 has live spiders within 2 s.
		Assert.Equal(2, wm.currentWave);
		Assert.Contains(Host.All<AISpider>(), s => s.rigidbody);
		Assert.False(Play.Get<BlurEffect>("Main Camera").enabled);
		Assert.True(Play.Get<GUIText>("Weapon Name").enabled);
	}

	[Fact]
	public void PKeyPausesUntilResumeAndPauseMenuQuitsAndTogglesFullscreen()
	{
		Play.Load("Topdown");
		GameObject menu = Play.Obj("Pause Menu");
		CameraScript cam = Play.Get<CameraScript>("Main Camera");
		// P opens the menu, stops time and lowers the low-pass cutoff to 700.
		Play.Press("p");
		Host.Frame();
		Assert.True(menu.active);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(700, cam.pauseLowPass.cutoffFrequency);
		float time = Time.time;
		bool full = Screen.fullScreen;
		// Full screen toggles while Time.time stays frozen.
		Play.Click("Fullscreen");
		Assert.Equal(!full, Screen.fullScreen);
		Assert.Equal(time, Time.time);
		Play.Click("Resume");
		Assert.False(menu.active);
		Assert.Equal(1, Time.timeScale);
		// Resume lifts the cutoff back to 22000, and time moves again.
		Assert.Equal(22000, cam.pauseLowPass.cutoffFrequency);
		Assert.True(Time.time > time);
		Play.Press("p");
		Play.Click("Quit");
		Assert.True(Host.quitRequested);
		// Puts the screen mode back as it was.
		Screen.fullScreen = full;
	}

	[Fact]
	public void PainDrivesVignetteAndLowPassAndSpriteSheetsStep()
	{
		Play.Load("Topdown");
		CameraScript cam = Play.Get<CameraScript>("Main Camera");
		// Hurt 95 gives blur 5 × 95 / 200 = 2.375 and aberration 20 × 95 / 200 = 9.5, and drops
		// the cutoff to 1500.
		Play.Obj("Player").SendMessage("Hurt", 95);
		Host.Frame();
		Assert.Equal(5 * 95 / 200f, cam.vignette.blurVignette, 3);
		Assert.Equal(20 * 95 / 200f, cam.vignette.chromaticAberrationIntensity, 3);
		Assert.Equal(1500, cam.lowPassFilter.cutoffFrequency);
		// The mesh sheet steps every 0.05 s between offsets 0.5 and 0, while the mine sheet steps
		// every second.
		Host.Wait(0.05f);
		Assert.Equal(0.5f, cam.mesh.sharedMaterial.mainTextureOffset.x);
		Host.Wait(0.05f);
		Assert.Equal(0, cam.mesh.sharedMaterial.mainTextureOffset.x);
		Assert.Equal(0, cam.mine.sharedMaterial.mainTextureOffset.x);
		Host.Wait(1);
		Assert.Equal(0.5f, cam.mine.sharedMaterial.mainTextureOffset.x);
		// By about 4.1 s the pain has worn off, so the vignette and low pass are back at rest.
		Host.Wait(3);
		Assert.Equal(0, cam.vignette.blurVignette);
		Assert.Equal(22000, cam.lowPassFilter.cutoffFrequency);
	}

	[Fact]
	public void LowQualityDropsBlurAndVignetteButPainStillMuffles()
	{
		// At Good quality the camera has no blur or vignette. The finally block restores Fantastic
		// for the other tests.
		QualitySettings.currentLevel = QualityLevel.Good;
		try
		{
			Play.Load("Topdown");
			Play.Obj("Player").SendMessage("Hurt", 50);
			Host.Frame();
			Assert.Null(Play.Get<BlurEffect>("Main Camera"));
			Assert.Null(Play.Get<Vignetting>("Main Camera"));
			// Pain of 50 still halves the cutoff, from 22000 to 11000.
			Assert.Equal(11000, Play.Get<CameraScript>("Main Camera").lowPassFilter.cutoffFrequency);
		}
		finally { QualitySettings.currentLevel = QualityLevel.Fantastic; }
	}
}
