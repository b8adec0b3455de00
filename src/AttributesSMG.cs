/*
 * Holds one level's stats for MachineGun: shot interval, spread, upgrade price.
 */
using System;

[Serializable]
public class AttributesSMG
{
	public float fireRate;
	public float inaccuracy;
	public int price;
}
