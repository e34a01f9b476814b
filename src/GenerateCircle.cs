/*
 * Draws a flat circle in local space on the attached LineRenderer, with its radius taken from
 * obj's distance to its parent's origin.
 */
using UnityEngine;

public class GenerateCircle : MonoBehaviour {

	public Transform obj;

	public int segments = 50;
	private float xradius = 5f;
	private float yradius = 5f;
	private LineRenderer line;

	// Use this for initialization
	void Start () {
		line = gameObject.GetComponent<LineRenderer> ();

		float radius = obj.localPosition.magnitude;

		xradius = radius;
		yradius = radius;

		// One extra point repeats the start angle plus 360 degrees, which closes the loop.
		line.positionCount = segments + 1;
		line.useWorldSpace = false;
		CreatePoints ();
	}

	void CreatePoints ()
	{
		float x = 20f;

		for (int i = 0; i < (segments + 1); i++)
		{
			var posX = Mathf.Sin (Mathf.Deg2Rad * x) * xradius;
			var posZ = Mathf.Cos (Mathf.Deg2Rad * x) * yradius;

			line.SetPosition (i, new Vector3(posX, 0f, posZ));


			x += (360f / segments);
		}
	}
}
