/*
 * Destroys its object timeOut seconds after Awake. When detachChildren is set, it first unparents
 * the children so they survive.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour {
	public float timeOut;
	public bool detachChildren;
	
	public TimedObjectDestructor() {
		timeOut = 1.0f;
	}
	
	public virtual void Awake() {
		Invoke("DestroyNow",timeOut);
	}
	
	public virtual void DestroyNow() {
		if (detachChildren) {
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
