/*
 * Sets a uniform local scale from a single float, and events can call it.
 */
using UnityEngine;

public class SetScale : MonoBehaviour {

	public void setScale(float scale)
	{
		transform.localScale = Vector3.one * scale;
	}

}
