using UnityEngine;
using Vuforia;
using UnityEngine.Events;

/// <summary>
/// Puts a given object on the surface point under the screen centre, using the hit result that
/// OnHitTest stores during the test. Where no surface is hit, the object is left where it is.
/// </summary>
public class ObjectPlacer : MonoBehaviour {

	private HitTestResult lastHitTestResult;

	public UnityEvent OnObjectPlaced;

	public PlaneFinderBehaviour planeFinderBehaviour;

	public void PlaceObject (GameObject placeObject)
	{
		lastHitTestResult = null;
		planeFinderBehaviour.PerformHitTest (new Vector2 (Screen.width / 2f, Screen.height / 2f));
		if (lastHitTestResult == null) {
			return;
		}

		placeObject.transform.position = lastHitTestResult.Position;
		placeObject.transform.rotation = lastHitTestResult.Rotation;
		// Adds a half turn about the object's own Y axis after copying the hit rotation.
		placeObject.transform.Rotate (new Vector3 (0f, 180f, 0f));
		OnObjectPlaced.Invoke ();

	}

	public void OnHitTest (HitTestResult result)
	{
		lastHitTestResult = result;
	}
}
