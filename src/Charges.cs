using System;
using UnityEngine;

/// <summary>
/// A laid C4 charge. C4 pools these and sends Detonate to the active ones.
/// </summary>
[Serializable]
public class Charges : MonoBehaviour
{
	public Transform explosion;

	/// <summary>
	/// Spawns the explosion where the charge lies. The charge itself stays: C4 moves it back to
	/// the rest point and deactivates it for reuse.
	/// </summary>
	public virtual void Detonate()
	{
		UnityEngine.Object.Instantiate(explosion, transform.position, explosion.rotation);
	}
}
