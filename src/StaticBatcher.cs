/*
 * Combines the meshes under this object for static batching when Batch is called.
 */
using System;
using UnityEngine;

[Serializable]
public class StaticBatcher : MonoBehaviour
{
	public virtual void Batch()
	{
		StaticBatchingUtility.Combine(gameObject);
	}
}
