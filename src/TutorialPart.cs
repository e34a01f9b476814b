/*
 * Hides its content at Awake and lets events show or hide it later.
 */
using UnityEngine;

public class TutorialPart : MonoBehaviour {

	public GameObject content;

	private void Awake()
	{
		SetActive (false);
	}

	public void SetActive(bool active)
	{
		content.SetActive (active);
	}

}
