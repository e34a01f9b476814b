/*
 * Lets a left-mouse drag spin this object about its local up axis. While the button is held, the
 * listed Rotate components stop their own spins and orbits, and they resume on release.
 */
using UnityEngine;

public class MouseRotate : MonoBehaviour {

	public Rotate[] rotateObjects;
	public Rotate[] rotateAroundObjects;

	private Vector2 downPos;
	private Quaternion initialRotation;

	void Start () {
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			EnableRotation (false);
			downPos = Input.mousePosition;
			initialRotation = transform.localRotation;
		}
		if (Input.GetMouseButtonUp (0)) {
			EnableRotation (true);
		}
		if (Input.GetMouseButton (0)) {
			SetMouseRotation ();
		}
	}

	private void EnableRotation(bool enable)
	{
		foreach (Rotate rotate in rotateObjects) {
			rotate.rotationEnabled = enable;
		}
		foreach (Rotate rotate in rotateAroundObjects) {
			rotate.rotationAroundEnabled = enable;
		}
	}

	private void SetMouseRotation()
	{
		Vector2 pos = Input.mousePosition;
		// Dragging the full screen width turns 180 degrees. Dragging right gives a negative angle,
		// since delta is the press point minus the current point.
		Vector2 delta = (downPos - pos) *  (180f / Screen.width);
		Quaternion rotation = initialRotation * Quaternion.Euler(Vector3.up * delta.x);
		transform.localRotation = rotation;

	}
}
