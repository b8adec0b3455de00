/*
 * Keeps money and points, and adds points to the combo's count as well. Update eases lerpedPoints
 * toward points for display, and Player reads it for weapon awards.
 */
using UnityEngine;

public class PointsAndMoney : MonoBehaviour {
	
	public int money;
	public int points;
	public float lerpedPoints;
	public int currentSelectionPrice;
	public Combo combo;
	public GUIText pointsGUI;
	
	public void IncreaseMoney (int addition)
	{
		money += addition;
	}
	
	public void IncreasePoints (int addition)
	{
		points += addition;
		combo.comboPoints += addition;
	}
	
	public void Update ()
	{
		// Each frame closes 5 × deltaTime of the gap, about 8% at 60 fps, so the shown number
		// trails the true points.
		lerpedPoints = Mathf.Lerp(lerpedPoints, points, 5 * Time.deltaTime);
		pointsGUI.text = "" + Mathf.RoundToInt(lerpedPoints);
	}
	
	public void Buy ()
	{
		Debug.Log("Buy");
		// Subtracts whatever price was last stored in currentSelectionPrice.
		money -= currentSelectionPrice;
	}
}
