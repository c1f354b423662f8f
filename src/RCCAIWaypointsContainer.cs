using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------
//		    Realistic Car Controller
//
// This script is attached to each waypoint points holder.
// Also holds obstacle information for each waypoint.
//
//-----------------------------------------------

public class RCCAIWaypointsContainer : MonoBehaviour {
	public GameObject obstacle;																		// If there is an obstacle after waypoint, place obstacle object there.
	public List<Transform> waypoints = new List<Transform> ();										// List of waypoints.

	/// <summary>
	/// Editor-only drawing: a small solid sphere and a 20-unit wire sphere at each waypoint, with
	/// green lines joining consecutive waypoints.
	/// </summary>
	void OnDrawGizmos () {

		// Getting all waypoints.
		for (int i = 0; i <waypoints.Count; i++) {
			
			if (!waypoints [i])
				continue;
			// Drawing them on the screen.
			Gizmos.color = new Color (0, 1, 1, .3f);
			Gizmos.DrawSphere (waypoints [i].transform.position, 2f);
			Gizmos.DrawWireSphere (waypoints [i].transform.position, 20f);

			// Drawing lines between each waypoint.
			if (i < waypoints.Count - 1 && waypoints [i] && waypoints [i + 1] && waypoints.Count > 0) {

				Gizmos.color = Color.green;
				if (i < waypoints.Count - 1)
					Gizmos.DrawLine (waypoints [i].position, waypoints [i + 1].position);
				// Also draws the closing line from the last waypoint back to the first.
				if (i < waypoints.Count - 2)
					Gizmos.DrawLine (waypoints [waypoints.Count - 1].position, waypoints [0].position);
			}

		}

	}

}
