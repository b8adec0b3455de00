/*
 * Animates a GUI text's font size: BeginSequence sets both flags, then Update grows the size past
 * 60, shrinks it back, and clamps it at 15.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MultiplierText : MonoBehaviour {
	public bool scalingIn;
	public bool scaling;
	public virtual void BeginSequence() {

		scaling = true;
		scalingIn = true;
		Debug.Log("Received");
		
	}

	public virtual void Update() {

		if (scalingIn)
			guiText.fontSize = (int)(guiText.fontSize + 400 * Time.deltaTime);
		if (!scalingIn && scaling)
			guiText.fontSize = (int)(guiText.fontSize - 400 * Time.deltaTime);
		if (guiText.fontSize > 60)
			scalingIn = false;
		if (guiText.fontSize < 15) {
			guiText.fontSize = 15;
			scaling = false;
			
		}

	}
}
