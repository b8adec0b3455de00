/*
 * On any collision, spawns the explosion prefab at the ball's x and z but at a fixed height of
 * -0.17, then destroys the ball.
 */
using System;
using UnityEngine;

[Serializable]
public class PaintBall : MonoBehaviour {
	public Transform explosionPrefab;
	
	public virtual void OnCollisionEnter() {
		Vector3 offset;
		offset.x = transform.position.x;
		offset.y = -0.17f;
		offset.z = transform.position.z;
		Instantiate(explosionPrefab,offset,explosionPrefab.rotation);
		Destroy(gameObject);
	}
}
