/*
 * Controls a turret that drops in at a randomly picked sky spawn, lands, then turns toward the
 * player and broadcasts Fire while it can see them. Start holds the rigidbody kinematic for a
 * delay, moves it to a spawn tagged SkySpawn and deactivates that spawn. Update treats a height of
 * 2 units or less as landed. ApplyDamage pays 30 money and 30 points and swaps the body for an
 * explosion.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AITurret : MonoBehaviour
{
	public Transform target;

	public LayerMask sightMask;

	public float rotationSpeed;

	public Rigidbody rootRigidbody;

	public bool canFire;

	public bool dead;

	public Transform explosion;

	public GameObject combo;

	public float hp;

	public GameObject mySpawn;

	private int rescans = 1;

	public Transform dust;

	public bool hitGround;

	public GameObject PAndM;

	public virtual IEnumerator Start()
	{
		rootRigidbody.isKinematic = true;
		// With int arguments Random.Range excludes the max, so this delay is 1 second.
		yield return new WaitForSeconds(UnityEngine.Random.Range(1, 2));
		rootRigidbody.isKinematic = false;
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("SkySpawn");
		int i = 0;
		// Each pass overwrites mySpawn, so only the last random pick counts.
		while (i < rescans)
		{
			mySpawn = spawns[UnityEngine.Random.Range(0, spawns.Length)];
			i++;
		}
		// If the picked spawn is inactive, the turret keeps its current position and rescans grows
		// by 1.
		if (mySpawn.active)
		{
			rootRigidbody.transform.position = mySpawn.transform.position;
			mySpawn.active = false;
		}
		else
		{
			rescans++;
		}
		PAndM = GameObject.Find("MoneyCount");
		combo = GameObject.Find("Combo1");
	}

	public virtual void Update()
	{
		if (target == null)
		{
			target = GameObject.FindWithTag("Player").transform;
		}
		// From landing on, every frame keeps the body kinematic and flattens it to y = 0. Dust
		// spawns only on the first such frame.
		if (!(rootRigidbody.transform.position.y > 2f))
		{
			if (!hitGround)
			{
				UnityEngine.Object.Instantiate(dust, transform.position, dust.rotation);
				hitGround = true;
			}
			canFire = true;
			rootRigidbody.isKinematic = true;
			Vector3 position = rootRigidbody.transform.position;
			position.y = 0;
			rootRigidbody.transform.position = position;
		}
		if (CanSeeTarget() && canFire)
		{
			// Once landed, Fire is broadcast on every frame the target is visible.
			BroadcastMessage("Fire");
		}
		Vector3 direction = target.position - transform.position;
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		// Only yaw is kept, so the turret turns flat toward the player.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0f);
	}

	public virtual bool CanSeeTarget()
	{
		RaycastHit hitInfo;
		return Physics.Linecast(transform.position, target.position, out hitInfo, sightMask.value) && hitInfo.transform == target;
	}

	public virtual void ApplyDamage(float damage)
	{
		hp -= damage;
		if (!(hp > 0f) && !dead)
		{
			PAndM.SendMessage("IncreaseMoney", 30);
			PAndM.SendMessage("IncreasePoints", 30);
			combo.SendMessage("Increase");
			UnityEngine.Object.Instantiate(explosion, rootRigidbody.position, explosion.rotation);
			UnityEngine.Object.Destroy(rootRigidbody.gameObject);
			// dead stops later hits from paying out again.
			dead = true;
		}
	}
}
