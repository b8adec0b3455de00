/*
 * Holds one level's stats for MissileLauncher: shot interval, spread, upgrade price.
 */
using System;

[Serializable]
public class AttributesML
{
	public float fireRate;
	public float inaccuracy;
	public int price;
}
