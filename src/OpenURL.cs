/*
 * Gives events a public method that opens the given URL through Unity.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {

	public void Open(string url)
	{
		Application.OpenURL (url);
	}

}
