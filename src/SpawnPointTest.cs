/*
 * Logs each frame whether this object's renderer is visible to any camera.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnPointTest : MonoBehaviour {
	public virtual void Update() {
		Debug.Log(renderer.isVisible);
	}
}
