/*
 * A spawn point. After a 2-second delay, and then every `seconds` seconds, it creates one enemy of
 * its enemyType under waveManager while it is off screen, spending one ammo each time. While its
 * renderer is visible it tries to hand all its ammo to another off-screen point of the same type;
 * each failed try raises rescans.
 */
using System;
using UnityEngine;

[Serializable]
public class Spawn : MonoBehaviour
{
	public Transform[] enemies;

	public float seconds;

	public int ammo;

	public EnemyType enemyType;

	private int rescans;

	public bool currentlyVisible;

	public Transform waveManager;

	public Spawn mySpawn;
	
	public Spawn()
	{
		enemyType = EnemyType.Spider;
		rescans = 1;
	}
	
	public virtual void Start()
	{
		InvokeRepeating("SpawnEnemy",2.0f,seconds);
	}
	
	public virtual void SpawnEnemy()
	{
		if (!renderer.isVisible) {
			currentlyVisible = false;
			Transform instantiated = null;
			// enemies is indexed by type: Spider 0, Bomb 1, Snake 2, EliteSpider 3, EliteBomb 4,
			// EliteSnake 5. Only the branch matching enemyType runs.
			if (enemyType == EnemyType.Spider && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[0],transform.position,enemies[0].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
			if (enemyType == EnemyType.Bomb && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[1],transform.position,enemies[1].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
			if (enemyType == EnemyType.Snake && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[2],transform.position,enemies[2].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
			if (enemyType == EnemyType.EliteSpider && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[3],transform.position,enemies[3].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
			if (enemyType == EnemyType.EliteBomb && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[4],transform.position,enemies[4].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
			if (enemyType == EnemyType.EliteSnake && ammo != 0) {
				instantiated = (Transform)Instantiate(enemies[5],transform.position,enemies[5].rotation);
				instantiated.parent = waveManager;
				ammo -= 1;
			}
		}
	}
	
	public virtual void Update()
	{
		// This runs every frame while the point is visible, so every Spawn in the scene is
		// searched each frame.
		if (renderer.isVisible) {
			currentlyVisible = true;
			FindNewSpawnPoint();
			return;
		}
	}
	
	public virtual void MoreRescans()
	{
		rescans += 1;
	}
	
	public virtual void FindNewSpawnPoint()
	{
		Spawn[] points = FindObjectsOfType(typeof(Spawn)) as Spawn[];
		// The loop draws rescans + 1 random points, but only the last draw stays in mySpawn.
		for (int scan = 0; scan <= rescans; scan++) {
			mySpawn = points[UnityEngine.Random.Range(0,points.Length)];
		}
		// currentlyVisible is cleared only in SpawnEnemy, so a point that was seen stays excluded
		// until its next off-screen spawn tick. When a transfer happens, all the ammo moves at
		// once. Example: 3 here and 2 there become 0 and 5.
		if (mySpawn.enemyType == enemyType && !mySpawn.currentlyVisible && mySpawn.transform != transform && ammo != 0) {
            Debug.Log("Sending " + ammo + " ammo to " + mySpawn.gameObject.name);
			mySpawn.ammo += ammo;
			ammo = 0;
		}
		else {
			MoreRescans();
		}
	}
	
	/// <summary>
	/// Adds to ammo and logs it. The transfer in FindNewSpawnPoint writes ammo directly instead.
	/// </summary>
	public virtual void SendAmmo(int newAmmo)
	{
		Debug.Log("Got ammo " + newAmmo);
		ammo += newAmmo;
	}
}
