/*
 * Runs the wave cycle. Start counts the scene's Spawn objects per enemy type and sends the first
 * wave. Update waits until every spawn is out of ammo and the child enemies are gone, then sends
 * the next wave and opens the shop. NewWave splits each wave's counts across the matching spawns
 * and creates turrets, miners and laser bots. Because Shop zeroes timeScale, the countdown here
 * and the wait in NewWave stand still until the shop closes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WaveVars
{
	public int spiders;
	public int eliteSpiders;
	public int snakes;
	public int eliteSnakes;
	public int bombs;
	public int eliteBombs;
	public int miners;
	public int turrets;
	public int laserBots;
}

[Serializable]
public class WaveManager : MonoBehaviour
{
	public WaveVars[] WaveData;
	public int currentWave;
	private bool sentNewWave;
	public Spawn[] spiderSpawns;
	public Spawn[] snakeSpawns;
	public Spawn[] bombSpawns;
	public Spawn[] eliteSpiderSpawns;
	public Spawn[] eliteSnakeSpawns;
	public Spawn[] eliteBombSpawns;
	public Spawn[] minerSpawns;
	public Spawn[] turretSpawns;
	public float timeout;
	public Spawn[] allSpawns;
	private int spiderSpawnsAmount;
	private int snakeSpawnsAmount;
	private int bombSpawnsAmount;
	private int eliteSpiderSpawnsAmount;
	private int eliteSnakeSpawnsAmount;
	private int eliteBombSpawnsAmount;
	public int emptySpawns;
	public GameObject shop;
	public GameObject shopSpecialChart;
	public GUIText waveEndText;
	public Transform turret;
	public GameObject miner;
	public Transform laserBot;
	public Combo combo;
	public int lastTenthWave;
	public Transform health;
	public Begin begin;

	public WaveManager()
	{
		timeout = 5f;
	}

	public virtual void Start()
	{
		allSpawns = UnityEngine.Object.FindObjectsOfType(typeof(Spawn)) as Spawn[];
		foreach (Spawn spawn in allSpawns)
		{
			// Any type that has a spawn ends with a count of at least 1, so NewWave never divides
			// by zero for a spawn that exists.
			if (spawn.enemyType == EnemyType.Spider) spiderSpawnsAmount += 1;
			if (spawn.enemyType == EnemyType.Snake) snakeSpawnsAmount += 1;
			if (spawn.enemyType == EnemyType.Bomb) bombSpawnsAmount += 1;
			if (spawn.enemyType == EnemyType.EliteSpider) eliteSpiderSpawnsAmount += 1;
			if (spawn.enemyType == EnemyType.EliteSnake) eliteSnakeSpawnsAmount += 1;
			if (spawn.enemyType == EnemyType.EliteBomb) eliteBombSpawnsAmount += 1;
		}
		// The first wave is sent once the spawns are counted, so its counts can be split among them.
		StartCoroutine_Auto(NewWave());
	}
	
	public virtual void Update()
	{
		// Once the last defined wave is reached, play wraps back; NewWave then increments to wave
		// 3, so index 2 is used.
		if (currentWave >= WaveData.Length) currentWave = 2;
		emptySpawns = 0;
		foreach (Spawn spawn in allSpawns)
		{
			// Before the first wave nothing counts as empty; Start sends wave 1 before the first
			// Update, since the coroutine runs to its first yield at once.
			if (spawn.ammo == 0 && currentWave > 0) emptySpawns += 1;
		}
		// Turrets and laser bots are parented here, so zero children means they are gone; the
		// timer then runs on scaled time and freezes while the shop pauses play.
		if (transform.childCount < 1 && !sentNewWave)
		{
			timeout = timeout - Time.deltaTime*Time.timeScale;
			// The end-of-wave text shows only in the last 1.7 seconds of the countdown, and only
			// when every spawn is out of ammo.
			if ((timeout <= 1.7f) && emptySpawns == allSpawns.Length) waveEndText.enabled = true;
			else waveEndText.enabled = false;
		}
		else
		{
			// Any remaining child, or a wave just sent, holds the countdown at 6 seconds.
			timeout = 6f;
			waveEndText.enabled = false;
		}
		if (!(timeout > 0)) sentNewWave = false;
		foreach (Spawn spawn in allSpawns)
		{
			// The flag set on the first pass stops the rest of the loop from sending more waves.
			if (!(timeout >= 0) && !sentNewWave && emptySpawns == allSpawns.Length)
			{
				StartCoroutine_Auto(NewWave());
				sentNewWave = true;
				// Opening the shop pauses time through Shop.OnEnable, and the special chart starts
				// hidden.
				shop.SetActiveRecursively(true);
				shopSpecialChart.SetActiveRecursively(false);
			}
		}
	}
	
	public virtual IEnumerator NewWave()
	{
		// With lastTenthWave at 0, a health pack appears when this runs with currentWave at 10,
		// then at 20, and so on.
		if (currentWave > lastTenthWave + 9)
		{
			lastTenthWave = currentWave;
			UnityEngine.Object.Instantiate(health, health.position, health.rotation);
			begin.StartCoroutine_Auto(begin.ShowIt("Health Pack Spawned!"));
		}
		timeout = 6f;
		currentWave += 1;
		Debug.Log("Starting New Wave " + currentWave);
		foreach (Spawn spawn in allSpawns)
		{
			if (spawn.enemyType == EnemyType.Spider)
			{
				// Example: 10 spiders over 3 spider spawns gives each spawn 3 by integer division.
				spawn.SendAmmo(WaveData[currentWave - 1].spiders / spiderSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
			if (spawn.enemyType == EnemyType.Snake)
			{
				spawn.SendAmmo(WaveData[currentWave - 1].snakes / snakeSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
			if (spawn.enemyType == EnemyType.Bomb)
			{
				spawn.SendAmmo(WaveData[currentWave - 1].bombs / bombSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
			if (spawn.enemyType == EnemyType.EliteSpider)
			{
				spawn.SendAmmo(WaveData[currentWave - 1].eliteSpiders / eliteSpiderSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
			if (spawn.enemyType == EnemyType.EliteSnake)
			{
				spawn.SendAmmo(WaveData[currentWave - 1].eliteSnakes / eliteSnakeSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
			if (spawn.enemyType == EnemyType.EliteBomb)
			{
				spawn.SendAmmo(WaveData[currentWave - 1].eliteBombs / eliteBombSpawnsAmount);
				Debug.Log("Sending ammo to: " + spawn.gameObject.name);
			}
		}
		// With a count of zero, the inner check keeps the single loop pass from spawning anything.
		// Turrets and laser bots become children so Update can count them, but miners are left
		// unparented.
		for (int i = 0; i <= WaveData[currentWave - 1].turrets; i++)
		{
			if (WaveData[currentWave - 1].turrets > 0)
			{
				Transform currentTurret = (Transform) UnityEngine.Object.Instantiate(turret, transform.position, turret.transform.rotation);
				currentTurret.parent = transform;
			}
		}
		for (int i = 0; i <= WaveData[currentWave - 1].miners; i++)
		{
			if (WaveData[currentWave - 1].miners > 0) UnityEngine.Object.Instantiate(miner, transform.position, miner.transform.rotation);
		}
		for (int i = 0; i <= WaveData[currentWave - 1].laserBots; i++)
		{
			if (WaveData[currentWave - 1].laserBots > 0)
			{
				Transform currentLaserBot = (Transform) UnityEngine.Object.Instantiate(laserBot, transform.position, laserBot.transform.rotation);
				currentLaserBot.parent = transform;
			}
		}
		// WaitForSeconds runs on scaled time, so this finishes only after the shop closes and time
		// runs again; clearing the flag then lets a later wave be sent.
		yield return new WaitForSeconds(2);
		sentNewWave = false;
	}
}
