/*
 * Each click swaps the shop between the weapons and specials panels and flips the tab texture.
 * isOn true means weapons are shown with the right texture, and OnEnable resets to that state.
 */
using System;
using UnityEngine;

[Serializable]
public class Tab : MonoBehaviour
{
	public GameObject weapons;
	public GameObject specials;
	public Texture left;
	public Texture right;
	public GUITexture gui;
	private bool isOn;

	public Tab()
	{
		isOn = true;
	}

	public virtual void OnEnable()
	{
		gui.texture = right;
		isOn = true;
	}
	
	public virtual void OnMouseDown()
	{
		if (isOn)
		{
			gui.texture = left;
			weapons.SetActiveRecursively(false);
			specials.SetActiveRecursively(true);
			isOn = false;
		}
		else
		{
			gui.texture = right;
			weapons.SetActiveRecursively(true);
			specials.SetActiveRecursively(false);
			isOn = true;
		}
	}
}
