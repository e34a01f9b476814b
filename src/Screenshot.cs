using UnityEngine;
using VoxelBusters.NativePlugins;

public class Screenshot : MonoBehaviour {
	public GameObject[] deactivateOnScreenshot;
	public GameObject[] activateOnScreenshot;

	public void CaptureScreenshot()
	{
		// Swaps the UI for its screenshot look and asks for a save. The capture comes at the end of
		// the frame, so both lists are restored in reverse once the save is finished.
		foreach (GameObject go in deactivateOnScreenshot) {
			go.SetActive (false);
		}
		foreach (GameObject go in activateOnScreenshot) {
			go.SetActive (true);
		}
		NPBinding.MediaLibrary.SaveScreenshotToGallery(new MediaLibrary.SaveImageToGalleryCompletion(SaveImageToGalleryFinished));
	}

	/// <summary>
	/// Restores the UI and logs. When _saved is false, nothing was stored.
	/// </summary>
	private void SaveImageToGalleryFinished(bool _saved)
	{
		foreach (GameObject go in deactivateOnScreenshot) {
			go.SetActive (true);
		}
		foreach (GameObject go in activateOnScreenshot) {
			go.SetActive (false);
		}
		Debug.Log("Saved image to gallery successfully ? " + _saved);
	}
}
