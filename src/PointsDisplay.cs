using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PointsDisplay : MonoBehaviour
{
	public PointsAndMoney PAndM;

	public virtual void Update()
	{
		guiText.text = RuntimeServices.op_Addition(string.Empty, PAndM.points);
	}
}
