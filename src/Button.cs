/*
 * Drives one shop button whose click action is chosen by buttonType: close the shop for the next
 * wave, quit, or pass a buy on to the matching WeaponSelect slot. Its texture swaps on mouse
 * events, and for the buy button Update relabels or hides it each frame from the selected object's
 * tag and layer.
 */
using System;
using UnityEngine;

[Serializable]
public class Button : MonoBehaviour
{
	public Type buttonType;
	public GameObject shop;
	public SelectionBox selectionBox;
	public GameObject[] selectonRange;
	public Player playerScript;
	public GUITexture buttonGUI;
	public GUIText buttonGUIText;
	public Texture clickedDown;
	public Texture rolledOver;
	public Texture normal;
	public WaveManager waveManager;
	public bool clicked;

	public Button()
	{
		buttonType = Type.NextWave;
	}

	public virtual void Start()
	{
		// Without an assigned shop, the root of this object's hierarchy is treated as the shop.
		if (shop == null) shop = transform.root.gameObject;
	}
	
	public virtual void Update()
	{
		if (buttonType == Type.Buy && selectionBox)
		{
			// The three checks never overlap: layer 21 with the Upgradable tag shows Upgrade, any
			// other layer shows Buy, and layer 21 without the tag hides the button.
			if (selectionBox.currentSelection.tag == "Upgradable" && selectionBox.currentSelection.layer == 21)
			{
				if (buttonGUIText) buttonGUIText.text = "Upgrade";
				if (buttonGUI) buttonGUI.enabled = true;
				if (guiTexture) guiTexture.enabled = true;
			}
			if (selectionBox.currentSelection.layer != 21)
			{
				if (buttonGUIText) buttonGUIText.text = "Buy";
				if (buttonGUI) buttonGUI.enabled = true;
				if (guiTexture) guiTexture.enabled = true;
			}
			if (selectionBox.currentSelection.tag != "Upgradable" && selectionBox.currentSelection.layer == 21)
			{
				if (buttonGUIText) buttonGUIText.text = string.Empty;
				if (buttonGUI) buttonGUI.enabled = false;
				if (guiTexture) guiTexture.enabled = false;
			}
		}
	}
	
	public virtual void OnMouseDown()
	{
		buttonGUI.texture = clickedDown;
	}
	
	public virtual void OnMouseEnter()
	{
		buttonGUI.texture = rolledOver;
	}
	
	public virtual void OnMouseExit()
	{
		buttonGUI.texture = normal;
	}
	
	public virtual void OnMouseUp()
	{
		buttonGUI.texture = rolledOver;
		if (buttonType == Type.NextWave)
		{
			// If the Shop component sits on this object, deactivating it runs Shop.OnDisable,
			// which restores time and the player; the weapons that Shop.OnEnable showed are hidden
			// again here.
			shop.SetActiveRecursively(false);
			GC.Collect();
			foreach (GameObject weapon in playerScript.weapons)
			{
				weapon.SetActiveRecursively(false);
			}
		}
		if (buttonType == Type.Quit) Application.Quit();
		if (buttonType == Type.Buy)
		{
			foreach (GameObject spot in selectonRange)
			{
				if (spot.name == selectionBox.currentSelection.name)
				{
					// UpdateDetails runs first so the slot's price is current before Buy compares
					// it with the money.
					spot.SendMessage("UpdateDetails", SendMessageOptions.DontRequireReceiver);
					spot.SendMessage("Buy", selectionBox.currentSelection, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
