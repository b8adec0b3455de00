/*
 * Every frame, activates the player's whole weapon hierarchies while the shop object is active and
 * deactivates them otherwise. The weapon array is read from the player once, in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour {
	public GameObject shop;
	public Player player;
	private GameObject[] weaponsArray;
	private bool changed;
	public virtual void Start() {
		weaponsArray = player.weapons;
	}
	public virtual void Update() {
		if (shop.active) {
			foreach (GameObject weapon in weaponsArray) {
				weapon.SetActiveRecursively(true);
			}
		}
		else {
			foreach (GameObject weapon in weaponsArray) {
				weapon.SetActiveRecursively(false);
			}
		}
	}
}
