/*
 * Groups hit-test points into horizontal planes by height and can lower an object onto the lowest
 * plane found. OnHitTest grows the plane list, and UpdatePosition reads it to move an object's
 * first child.
 */
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class OnPlaneHitTest : MonoBehaviour {

	class Plane
	{
		public Bounds bounds;
	}

	private List<Plane> planes = new List<Plane>();

	public void OnHitTest(HitTestResult result)
	{
		Plane existingPlane = null;
		// A point joins the first plane whose centre is within 0.1 units in height; otherwise it
		// starts a new plane.
		float deltaYMin = 0.1f;
		foreach (Plane plane in planes) {
			float deltaY = result.Position.y - plane.bounds.center.y;
			if (Mathf.Abs (deltaY) < deltaYMin) {
				existingPlane = plane;
				break;
			}
		}
		if (existingPlane == null) {
			existingPlane = new Plane ();
			existingPlane.bounds = new Bounds (result.Position, Vector3.zero);
			Debug.Log ("new plane: " + existingPlane.bounds);
			planes.Add (existingPlane);
		}
		existingPlane.bounds.Encapsulate (result.Position);
	}

	public Vector3 GetLowestPos(Vector3 position)
	{
		Vector3 newPos = position;
		foreach (Plane plane in planes) {
			// This only lowers the position, so one already below every plane keeps its height.
			if (plane.bounds.center.y < newPos.y) {
				newPos.y = plane.bounds.center.y;
			}
		}
		Debug.Log ("original position: " + position + " , changing to: " + newPos);
		return newPos;
	}

	public void UpdatePosition(GameObject go)
	{
		Vector3 originalPos = go.transform.position;
		go.transform.GetChild (0).position = GetLowestPos (originalPos);
	}

}
