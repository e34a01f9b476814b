/*
 * Resets this object's local position and rotation to its parent's origin and axes.
 */
using UnityEngine;

public class SetPositionRotation : MonoBehaviour {

	public void ResetLocalPositionAndRotation()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
	
}
