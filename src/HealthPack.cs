using System;
using UnityEngine;

[Serializable]
public class HealthPack : MonoBehaviour
{
	/// <summary>
	/// The player that touches the pack is healed by Player.Health and the pack is used up.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			other.SendMessage("Health");
			Destroy(gameObject);
		}
	}
}
