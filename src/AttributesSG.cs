/*
 * Holds one level's stats for Shotgun: interval, pellet count, spread, price.
 */
using System;

[Serializable]
public class AttributesSG
{
	public float fireRate;
	public int pellets;
	public float inaccuracy;
	public int price;
}
