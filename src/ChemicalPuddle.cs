using System;
using UnityEngine;

[Serializable]
public class ChemicalPuddle : MonoBehaviour
{
	/// <summary>
	/// An enemy that enters the puddle is slowed; anything without a Slow receiver is left alone.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		other.SendMessageUpwards("Slow", SendMessageOptions.DontRequireReceiver);
	}
}
