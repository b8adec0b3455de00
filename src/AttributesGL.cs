/*
 * Serializable record of a fire rate, an inaccuracy and a price.
 */
using UnityEngine;

[System.Serializable]
public class AttributesGL
{
	public float fireRate;
	public float inaccuracy;
	public int price;
}
