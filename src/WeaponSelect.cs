/*
 * Drives one shop slot. Selecting it by mouse, by the GUI button for specials, or at start for the
 * default slot moves the highlight box and fills in the title and description. UpdateDetails then
 * sends the slot's price to PAndMScript. The matching Button later calls UpdateDetails and Buy on
 * this slot by message. The selection box object carries both the GUITexture used here and the
 * SelectionBox that records the chosen weapon.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSelect : MonoBehaviour
{
	public Vector2 selectionPosition;
	public GUITexture selectionBox;
	public GUIText weaponTitle;
	public GUIText weaponDescriptionText;
	public GUIText weaponUpgradeDescriptionText;
	public string weaponDescription;
	public GUIText noMoney;
	public GameObject myWeapon;
	public bool startingSelection;
	public bool currentlySelected;
	public UpgradeDetails detailScript;
	public PointsAndMoney PAndMScript;
	public Player playerScript;
	public bool specials;
	public Rect selectionPositionRect;
	public GUIStyle style;

	public virtual void Start()
	{
		// The default slot shows its details without becoming currentlySelected, so Update does
		// not refresh it until it is clicked.
		if (startingSelection)
		{
			UpdateDetails();
			weaponTitle.text = gameObject.name;
			selectionBox.SendMessage("UpdateSelection", myWeapon);
			weaponDescriptionText.text = weaponDescription;
			Rect inset = selectionBox.pixelInset;
			inset.x = selectionPosition.x;
			inset.y = selectionPosition.y;
			selectionBox.pixelInset = inset;
		}
	}
	
	public virtual void Update()
	{
		// Refreshing every frame keeps the money warning and price current while the selection
		// stays open; only the slot whose weapon the selection box shows refreshes.
		if (currentlySelected && ((SelectionBox)selectionBox.GetComponent(typeof(SelectionBox))).currentSelection == myWeapon) UpdateDetails();
	}

	public virtual void OnMouseDown()
	{
		// Clearing every slot first leaves only this one refreshing in Update.
		WeaponSelect[] all = UnityEngine.Object.FindObjectsOfType(typeof(WeaponSelect)) as WeaponSelect[];
		foreach (WeaponSelect deselect in all)
		{
			deselect.currentlySelected = false;
		}
		currentlySelected = true;
		UpdateDetails();
		weaponTitle.text = gameObject.name;
		selectionBox.SendMessage("UpdateSelection", myWeapon);
		weaponDescriptionText.text = weaponDescription;
		Rect inset = selectionBox.pixelInset;
		inset.x = selectionPosition.x;
		inset.y = selectionPosition.y;
		selectionBox.pixelInset = inset;
	}

	public virtual void UpdateDetails()
	{
		if (PAndMScript.money < PAndMScript.currentSelectionPrice)
		{
			if (noMoney) noMoney.text = "Not enough money!";
		}
		else
		{
			if (noMoney) noMoney.text = string.Empty;
		}
		if (detailScript && PAndMScript)
		{
			// Specials always cost 1500; other slots take their price and text from their
			// UpgradeDetails.
			if (specials)
			{
				if (weaponUpgradeDescriptionText) weaponUpgradeDescriptionText.text = "$" + 1500;
				PAndMScript.currentSelectionPrice = 1500;
			}
			else
			{
				if (weaponUpgradeDescriptionText) weaponUpgradeDescriptionText.text = detailScript.upgradeDetailsLineOne;
				PAndMScript.currentSelectionPrice = detailScript.price;
			}
		}
	}

	public virtual void Buy(GameObject weaponToBuy)
	{
		// The charge and the upgrade happen only when money covers the price last set by
		// UpdateDetails.
		if (PAndMScript.money >= PAndMScript.currentSelectionPrice)
		{
			PAndMScript.Buy();
			playerScript.UpgradeWeapon(weaponToBuy);
		}
	}
	
	public virtual void OnGUI()
	{
		Rect position = default(Rect);
		// The position is an offset from screen centre: on a 1024 by 768 screen, an offset of
		// (-100, 50) places the button at (412, 434).
		position.x = Screen.width*0.5f + selectionPositionRect.x;
		position.y = Screen.height*0.5f + selectionPositionRect.y;
		if (specials && GUI.Button(new Rect(position.x, position.y, selectionPositionRect.width, selectionPositionRect.height), string.Empty, style))
		{
			currentlySelected = true;
			UpdateDetails();
			weaponTitle.text = gameObject.name;
			selectionBox.SendMessage("UpdateSelection", myWeapon);
			weaponDescriptionText.text = weaponDescription;
			Rect inset = selectionBox.pixelInset;
			inset.x = selectionPosition.x;
			inset.y = selectionPosition.y;
			selectionBox.pixelInset = inset;
		}
	}
}
