using System;
using UnityEngine;

[Serializable]
public class Wheel : MonoBehaviour
{
	public virtual void Update()
	{
		// Adds 10 degrees about x per frame, so the spin speed depends on frame rate. Rotate keeps
		// turning past 90, where pitch read back from eulerAngles would flip.
		transform.Rotate(10.0f, 0, 0);
	}
}
