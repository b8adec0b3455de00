/*
 * Shows how many points remain until the next weapon award, or that every weapon is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class NextWeaponDisplay : MonoBehaviour
{
	public Player player;
	public PointsAndMoney PAndM;
	public int nextWeapon;

	public virtual void Update()
	{
		if (player.arrayOfNextWeapons.length > 0)
		{
			// Example: a threshold of 500 minus lerpedPoints of 320.6 is 179.4, shown as 179.
			nextWeapon = (int) (player.weaponAwards[player.currentAwardedWeapon] - PAndM.lerpedPoints);
			guiText.text = "Next Weapon in " + nextWeapon + " points";
		}
		else guiText.text = "All weapons unlocked!";
	}
}
