/*
 * On releasing Escape, or on a direct call, closes the current campaign and loads the menu scene
 * on its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Vuforia;

public class ReturnToMenu : MonoBehaviour {

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GoToMenu ();
		}

	}

	public void GoToMenu()
	{
		CampaignManager.instance.CloseCampaign ();
		SceneManager.LoadScene ("menu", LoadSceneMode.Single);
	}
}
