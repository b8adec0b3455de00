using System;
using UnityEngine;

/// <summary>
/// A node of the enemies' path network. connected lists the waypoints this one links to, set in
/// the scene.
/// </summary>
[Serializable]
public class AutoWayPoint : MonoBehaviour
{
	public AutoWayPoint[] connected;

	/// <summary>
	/// The nearest active waypoint to pos, or null when the scene has none.
	/// </summary>
	public static AutoWayPoint FindClosest(Vector3 pos)
	{
		AutoWayPoint closest = null;
		float closestDistance = Mathf.Infinity;
		foreach (AutoWayPoint point in FindObjectsOfType(typeof(AutoWayPoint)) as AutoWayPoint[])
		{
			float distance = Vector3.Distance(point.transform.position, pos);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = point;
			}
		}
		return closest;
	}
}
