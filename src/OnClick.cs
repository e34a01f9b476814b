/*
 * Fires OnPointerUp only when a mouse press on this object is released within half a second.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnClick : MonoBehaviour {

	public UnityEvent OnPointerUp;

	private float mouseDown;

	private void OnMouseDown()
	{
		mouseDown = Time.time;
	}
	private void OnMouseUp()
	{
		if ((Time.time - mouseDown) < 0.5f) {
			OnPointerUp.Invoke ();
		}
	}

}
