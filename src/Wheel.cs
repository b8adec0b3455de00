using System;
using UnityEngine;

[Serializable]
public class Wheel : MonoBehaviour
{
	public virtual void Update()
	{
		Vector3 euler = transform.eulerAngles;
		// Adds 10 degrees per frame, so the spin speed depends on frame rate.
		euler.x = transform.eulerAngles.x + 10.0f;
		transform.eulerAngles = euler;
	}
}
