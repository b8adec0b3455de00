/*
 * A tear decal with a random yaw that fades in and stops its particle emitters once timeout runs
 * out. It destroys itself 20 seconds after Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Tear : MonoBehaviour
{
	public ParticleEmitter[] emitters;

	public float timeout;
	
	public virtual IEnumerator Start()
	{
		int angle = UnityEngine.Random.Range(0,360);
		Vector3 euler = transform.eulerAngles;
		euler.y = angle;
		transform.eulerAngles = euler;
		yield return new WaitForSeconds(20f);
		Destroy(gameObject);
	}
	
	public virtual void Update()
	{
		// timeout drops by 0.015 per frame, not per second, and the emitters stop only after alpha
		// has reached 1. Example: a timeout of 3 lasts 200 frames.
		timeout -= 0.015f;
		if (renderer.material.color.a < 1f) {
			Color color = renderer.material.color;
			color.a = renderer.material.color.a + 0.55f * Time.deltaTime;
			renderer.material.color = color;
		}
		else if (timeout < 0) {
			foreach (ParticleEmitter emitter in emitters) {
				emitter.emit = false;
			}
		}
	}
}
