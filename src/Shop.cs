/*
 * Pauses play while the shop object is active: enabling shows the player's weapons, zeroes
 * timeScale and disables the player, and disabling reverses it.
 */
using System;
using UnityEngine;

[Serializable]
public class Shop : MonoBehaviour
{
	public GameObject playerGO;
	public Player playerScript;

	public virtual void OnDisable()
	{
		Time.timeScale = 1.0f;
		if (playerGO) playerGO.active = true;
		if (playerScript) playerScript.enabled = true;
	}

	public virtual void OnEnable()
	{
		foreach (GameObject weapon in playerScript.weapons)
		{
			weapon.active = true;
		}
		Time.timeScale = 0.0f;
		if (playerGO) playerGO.active = false;
		if (playerScript) playerScript.enabled = false;
	}
}
