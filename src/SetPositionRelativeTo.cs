/*
 * Places this object at offset along relativeTo's local axes and can face it away from relativeTo
 * along that offset.
 */
using UnityEngine;

public class SetPositionRelativeTo : MonoBehaviour {
	public GameObject relativeTo;
	public Vector3 offset = Vector3.forward;
	public bool lookAt = true;

	public bool setPosOnEnable = true;

	private void OnEnable()
	{
		if (setPosOnEnable) {
			SetPos ();
		}
	}

	public void SetPos()
	{
		// Offset x, y and z map to relativeTo's right, up and forward directions, without its
		// scale.
		Vector3 newPos = relativeTo.transform.position + relativeTo.transform.forward * offset.z + relativeTo.transform.right * offset.x + relativeTo.transform.up * offset.y;
		transform.position = newPos;
		if (lookAt) {
			Vector3 dir = newPos - relativeTo.transform.position;
			transform.forward = dir;
		}
	}
}
