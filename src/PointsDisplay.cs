/*
 * Writes the current points into this object's GUIText every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PointsDisplay : MonoBehaviour
{
	public PointsAndMoney PAndM;

	public virtual void Update()
	{
		guiText.text = string.Empty + PAndM.points;
	}
}
