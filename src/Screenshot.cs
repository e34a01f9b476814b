using UnityEngine;
using VoxelBusters.NativePlugins;

public class Screenshot : MonoBehaviour {
	public GameObject[] deactivateOnScreenshot;
	public GameObject[] activateOnScreenshot;

	public void CaptureScreenshot()
	{
		// Swaps the UI for its screenshot look, asks for a save, then restores both lists in
		// reverse.
		foreach (GameObject go in deactivateOnScreenshot) {
			go.SetActive (false);
		}
		foreach (GameObject go in activateOnScreenshot) {
			go.SetActive (true);
		}
		NPBinding.MediaLibrary.SaveScreenshotToGallery(new MediaLibrary.SaveImageToGalleryCompletion(SaveImageToGalleryFinished));
		foreach (GameObject go in deactivateOnScreenshot) {
			go.SetActive (true);
		}
		foreach (GameObject go in activateOnScreenshot) {
			go.SetActive (false);
		}
	}

	/// <summary>
	/// Only logs. When _saved is false, nothing was stored.
	/// </summary>
	private void SaveImageToGalleryFinished(bool _saved)
	{
		Debug.Log("Saved image to gallery successfully ? " + _saved);
	}
}
