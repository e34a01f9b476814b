/*
 * Turns rotateObject about its y axis with a two-finger twist, and does nothing when there is no
 * target or when other than two touches are down.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour {
	public Transform rotateObject;

	private void LateUpdate()
	{
		if (rotateObject == null) {
			return;
		}
		if (Input.touchCount != 2) {
			return;
		}
		Touch t1 = Input.GetTouch(0);
		Touch t2 = Input.GetTouch(1);
		Touch rightTouch = t1.position.x > t2.position.x ? t1 : t2;
		Touch leftTouch = t1.position.x < t2.position.x ? t1 : t2;
		Touch topTouch = t1.position.y > t2.position.y ? t1 : t2;
		Touch bottomTouch = t1.position.y < t2.position.y ? t1 : t2;
		// A clockwise twist on screen makes all four terms positive, and the sum is then scaled by
		// frame time and by 10.
		float rot = -rightTouch.deltaPosition.y;
		rot += leftTouch.deltaPosition.y;
		rot += topTouch.deltaPosition.x;
		rot -= bottomTouch.deltaPosition.x;
		rotateObject.Rotate (new Vector3 (0f, rot * Time.deltaTime * 10f, 0f));

	}
}
