/*
 * Moves the attached GUITexture to the mouse every frame and swaps its texture with the shop
 * state. While the shop is active it shows the cursor texture offset from the pointer. Otherwise
 * it centres the crosshair on the mouse and places the combo end text 50 pixels above it. The
 * system cursor is hidden every frame.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
	
	public GameObject shop;
	public Texture cursor;
	public Texture crosshair;
	public GUITexture overHeatBar;
	public GUIText comboEndText;
	
	// Update is called once per frame
	void Update () {
		if (shop.active)
		{

			// The cursor texture is offset, not centred: with a width of 39 its left edge sits 10
			// pixels left of the mouse, and with a height of 24 it sits 20 pixels lower.
			float tmpH = Input.mousePosition.x - guiTexture.pixelInset.width / 3.9f;
			Rect tmpRectH = guiTexture.pixelInset;
			tmpRectH.x = tmpH;
			guiTexture.pixelInset = tmpRectH;
			
			float tmpV = Input.mousePosition.y - guiTexture.pixelInset.height / 1.2f;
			Rect tmpRectV = guiTexture.pixelInset;
			tmpRectV.y = tmpV;
			guiTexture.pixelInset = tmpRectV;
			
			guiTexture.texture = cursor;
		}
		else
		{
		
			Vector2 comboOffsetX = comboEndText.pixelOffset;
			comboOffsetX.x = Input.mousePosition.x;
			comboEndText.pixelOffset = comboOffsetX;
			Vector2 comboOffsetY = comboEndText.pixelOffset;
			comboOffsetY.y = Input.mousePosition.y + 50;
			comboEndText.pixelOffset = comboOffsetY;
			
			Rect crosshairRectH = guiTexture.pixelInset;
			// Subtracting half the size centres the crosshair: a width of 32 puts its left edge 16
			// pixels left of the mouse.
			float tmpH = Input.mousePosition.x - guiTexture.pixelInset.width / 2;
			crosshairRectH.x = tmpH;
			guiTexture.pixelInset = crosshairRectH;
		
			Rect crosshairRectV = guiTexture.pixelInset;
			float tmpV = Input.mousePosition.y - guiTexture.pixelInset.height / 2;
			crosshairRectV.y = tmpV;
			guiTexture.pixelInset = crosshairRectV;
			
			guiTexture.texture = crosshair;
		}
		
			// Only the GUITexture marks the pointer, whichever texture it uses.
			Screen.showCursor = false;
	}
}
