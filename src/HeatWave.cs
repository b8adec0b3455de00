/*
 * Expanding heat effect. Unless startActive is set, the object switches itself off at Start. While
 * active, it grows by scaleSpeed per second on every axis and lowers distortion by 10 each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class HeatWave : MonoBehaviour {
	public float scaleSpeed;
	public float distortion;
	public bool startActive;
	
	public virtual void Start() {
		if (!(startActive)) {
			gameObject.active = false;
		}
	}
	
	public virtual void Update() {
		distortion -= 10;
		Vector3 scale = transform.localScale;
		scale.x = transform.localScale.x + scaleSpeed * Time.deltaTime;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = transform.localScale.y + scaleSpeed * Time.deltaTime;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.z = transform.localScale.z + scaleSpeed * Time.deltaTime;
		transform.localScale = scale;
	}
}
