/*
 * The first click hides the first help image and shows the second. A click while the second image
 * shows turns on the loading image and loads the Topdown scene.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpScreenSkip : MonoBehaviour
{
	public GUITexture loading;

	public GUITexture help;

	public GUITexture help2;
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			if (help2.enabled == true) {
				loading.enabled = true;
				Application.LoadLevel("Topdown");
			}
			else {
				help.enabled = false;
				help2.enabled = true;
			}
		}
	}
}
