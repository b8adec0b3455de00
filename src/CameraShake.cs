using System;
using UnityEngine;

/// <summary>
/// Jitters the camera it sits on. Player calls setShake on heavy hits.
/// </summary>
[Serializable]
public class CameraShake : MonoBehaviour
{
	public float shake;

	// Shake lost per second, so a shake of 20 settles in half a second.
	public float decay;

	// World units of jitter per unit of shake, so a shake of 20 moves the camera up to 0.2.
	public float scale;

	public CameraShake()
	{
		decay = 40f;
		scale = 0.01f;
	}

	public virtual void setShake(float amount)
	{
		shake = amount;
	}

	/// <summary>
	/// Runs after Player.Update has placed the camera over the player, and offsets it on x and z
	/// only, so the height is kept.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (!(shake > 0f))
		{
			return;
		}
		Vector3 offset = UnityEngine.Random.insideUnitSphere * shake * scale;
		offset.y = 0f;
		transform.position += offset;
		shake = Mathf.MoveTowards(shake, 0f, decay * Time.deltaTime);
	}
}
