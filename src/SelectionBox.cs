/*
 * Holds the shop's selected weapon object, set by message from WeaponSelect slots.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectionBox : MonoBehaviour
{
	public GameObject currentSelection;

	public virtual void UpdateSelection(GameObject weapon)
	{
		currentSelection = weapon;
	}
}
