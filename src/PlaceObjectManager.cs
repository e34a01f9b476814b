/*
 * Runs a place-then-adjust flow. The placer stays off until a plane is detected. PlaceObject
 * copies a model into a new parent, positions that parent through the ObjectPlacer, hands it to
 * the rotator and mover, and swaps the GUI groups. PlaceNewObject returns to placement mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;

public class PlaceObjectManager : MonoBehaviour {
	public ObjectPlacer objectPlacer;

	public ObjectRotator objectRotator;
	public ObjectMover objectMover;
	public GUIGroups guiGroups;

	public GameObject guiGroupPlaceObject;
	public GameObject guiGroupObjectPlaced;

	public GameObject placeObjectParent;
	public GameObject setObjectPosition;


	private GameObject activeObject;

	private void Awake()
	{
		objectPlacer.enabled = false;
	}

	public void OnPlaneDetected()
	{
		objectPlacer.enabled = true;
		guiGroups.ActivateGroup (guiGroupPlaceObject);
	}

	public void PlaceObject(GameObject placeObject)
	{
		if (placeObjectParent) {
			activeObject = Instantiate (placeObjectParent);
			activeObject.transform.localScale = Vector3.one;
		} else {
			// Without a template parent, an empty GameObject wraps the copy.
			activeObject = new GameObject ();
		}
		GameObject modelCopy = Instantiate (placeObject);
		modelCopy.transform.localScale = Vector3.one;
		modelCopy.transform.SetParent (activeObject.transform);
		modelCopy.transform.localPosition = Vector3.zero;
		modelCopy.SetActive (true);
		// If no surface is hit, activeObject keeps its default pose, and the steps below still
		// run.
		objectPlacer.PlaceObject (activeObject);
		setObjectPosition.transform.position = activeObject.transform.position;
		objectRotator.rotateObject = activeObject.transform;
		objectMover.moveObject = activeObject.transform;
		objectPlacer.enabled = false;
		guiGroups.ActivateGroup (guiGroupObjectPlaced);

	}


	public void PlaceNewObject()
	{
		objectPlacer.enabled = true;
		objectRotator.rotateObject = null;
		objectMover.moveObject = null;
		guiGroups.ActivateGroup (guiGroupPlaceObject);
	}

	public void RemoveObject()
	{
		// Only the most recently placed object is destroyed; earlier ones stay.
		Destroy (activeObject);
	}
}
