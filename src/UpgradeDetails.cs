/*
 * Holds the upgrade text and price that the weapon scripts write each frame.
 */
using UnityEngine;
using System;

[Serializable]
public class UpgradeDetails : MonoBehaviour
{
	public string upgradeDetailsLineOne;
	public int price;
}
