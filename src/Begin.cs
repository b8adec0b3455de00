/*
 * Shows a message on the attached GUIText at full opacity, keeps it for three seconds, then fades
 * and hides it. ShowIt sets the text and raises fadingOut after the wait. Update lowers alpha by
 * 0.5 per second, so a fade takes about two seconds, and it hides the text once alpha drops below
 * zero.
 */
using UnityEngine;
using System.Collections;

public class Begin : MonoBehaviour {
	
	public bool fadingOut = false;
	
	public void Start ()
	{
		StartCoroutine(ShowIt("Begin!"));
	}
	
	public IEnumerator ShowIt (string newText)
	{
		guiText.text = newText;
		
		float alpha = 1;
		Color tmpColor = guiText.material.color;
		
		// Alpha must return to 1 because a finished fade leaves it below zero, and Update would
		// hide the new text in the same frame.
		tmpColor.a = alpha;

		guiText.material.color = tmpColor;

		guiText.enabled = true;
		fadingOut = false;

		yield return new WaitForSeconds (3);
	
		fadingOut = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (fadingOut)
		{
			float newAlpha = guiText.material.color.a - 0.5f * Time.deltaTime;
			
			Color tmpColor = guiText.material.color;
			tmpColor.a = newAlpha;
			
			guiText.material.color = tmpColor;
		}
		
		if (guiText.material.color.a < 0)
		{
			guiText.enabled = false;
		}
	}
}
