/*
 * Each frame, hides this object's GUI texture and text while the shop object is active, and shows
 * them otherwise.
 */
using UnityEngine;
using System;

[Serializable]
public class WeaponGUI : MonoBehaviour
{
	public GameObject shop;

	public virtual void Update()
	{
		if (shop.active)
		{
			if (guiTexture) {guiTexture.enabled = false;}
			if (guiText) {guiText.enabled = false;}
		}
		else
		{
			if (guiTexture) {guiTexture.enabled = true;}
			if (guiText) {guiText.enabled = true;}
		}
	}
}
