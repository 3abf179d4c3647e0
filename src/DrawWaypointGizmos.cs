/*
 * Draws a 0.5-radius gizmo sphere at this object's position and at each child transform's position
 * in the editor.
 */
using UnityEngine;

public class DrawWaypointGizmos : MonoBehaviour {
	void OnDrawGizmos()
	{
		Transform[] waypoints = gameObject.GetComponentsInChildren<Transform>();
		
		foreach (Transform waypoint in waypoints)
		{
			Gizmos.DrawSphere(waypoint.position, 0.5f);
		}
	}	
}
