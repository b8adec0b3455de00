/*
 * A splat decal that takes a random yaw at Start, then grows 20 units per second on every axis
 * until its x scale passes 5.5.
 */
using System;
using UnityEngine;

[Serializable]
public class Splat : MonoBehaviour {
	public Transform splatBatch;
	
	public virtual void Start() {
		int angle = UnityEngine.Random.Range(0,360);
		Vector3 euler = transform.eulerAngles;
		euler.y = angle;
		transform.eulerAngles = euler;
	}
	
	public virtual void Update() {
		// Only x is tested, so the last frame of growth can carry the scale past 5.5. Example: 5.4
		// + 20 × 0.02 = 5.8.
		if (transform.localScale.x <= 5.5f) {
			Vector3 scale = transform.localScale;
			scale.x = transform.localScale.x + 20 * Time.deltaTime;
			transform.localScale = scale;
			scale = transform.localScale;
			scale.y = transform.localScale.y + 20 * Time.deltaTime;
			transform.localScale = scale;
			scale = transform.localScale;
			scale.z = transform.localScale.z + 20 * Time.deltaTime;
			transform.localScale = scale;
		}
	}
}
