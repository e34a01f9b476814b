/*
 * Sets a full-screen resolution scaled from the first screen size seen, which is kept in statics
 * so repeated Awakes don't compound the scaling.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour {

	static bool originalResolutionSet = false;
	static Vector2 originalScreenSize;


	public float multiplyResolution = 0.75f;

	void Awake()
	{
		if (!originalResolutionSet) {
			originalResolutionSet = true;
			originalScreenSize = new Vector2 (Screen.width, Screen.height);
		}
		SetOptimizedResolution ();
	}

	void SetOptimizedResolution()
	{
		// For example, 1920 by 1080 at 0.75 becomes 1440 by 810.
		Screen.SetResolution (Mathf.RoundToInt(originalScreenSize.x * multiplyResolution), Mathf.RoundToInt(originalScreenSize.y * multiplyResolution), true);
	}

}
