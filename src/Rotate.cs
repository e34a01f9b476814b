/*
 * Spins this object by rotate degrees per second in world space. When rotateAround is set, it also
 * turns the parent about world y, carrying the object round in orbit.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public Transform rotateAround;
	public Vector3 rotate = new Vector3(45f, 0f, 0f);
	public float rotateAroundSpeed = 1f;

	public bool rotationEnabled = true;
	public bool rotationAroundEnabled = true;
	public bool setRandomRotationAtStart = true;

	void Start()
	{
		if (setRandomRotationAtStart) {
			SetRandomRotation ();
		}
	}

	public void SetRandomRotation()
	{
		if (rotateAround != null) {
			// This turns the parent, not rotateAround, so a parent must exist whenever
			// rotateAround is assigned.
			transform.parent.Rotate (new Vector3 (0, Random.Range (0f, 359f), 0), Space.World);
		}
	}

	void Update ()
	{
		if (rotationEnabled) {
			transform.Rotate (rotate * Time.deltaTime, Space.World);
		}
		if (rotationAroundEnabled && rotateAround != null) {
			transform.parent.Rotate (new Vector3 (0f, rotateAroundSpeed, 0f) * Time.deltaTime, Space.World);
		}
	} 
}
