/*
 * Applies the chosen screen orientation when this component awakes.
 */
using UnityEngine;

public class SetScreenOrientation : MonoBehaviour {
	public ScreenOrientation orientation;

	private void Awake()
	{
		Screen.orientation = orientation;
	}

}
