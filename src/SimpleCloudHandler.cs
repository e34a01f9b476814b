/*
 * Handles Vuforia cloud recognition. Start registers this handler, and each scan start clears
 * earlier trackables. The first result stops recognition, reads a campaign id from the target's
 * metadata, loads that campaign's scene additively and starts tracking the result.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.SceneManagement;

public class SimpleCloudHandler : MonoBehaviour, ICloudRecoEventHandler {

	public ImageTargetBehaviour ImageTargetTemplate;
    public GameObject MarkerNotFound;
	
	CloudRecoBehaviour mCloudRecoBehaviour;
	bool mIsScanning = false;
	/// <summary>
	/// Holds the raw metadata text of the latest result.
	/// </summary>
	string mTargetMetadata = "";

	void Start()
	{
		mCloudRecoBehaviour = GetComponent<CloudRecoBehaviour>();
		if (mCloudRecoBehaviour)
		{
			mCloudRecoBehaviour.RegisterEventHandler(this);
		}
	}

	public void OnInitialized(TargetFinder targetFinder)
	{
		Debug.Log("Cloud Reco initialized");
	}

	public void OnInitError(TargetFinder.InitState initError)
	{
		Debug.Log("Cloud Reco init error " + initError.ToString());
	}

	public void OnUpdateError(TargetFinder.UpdateState updateError)
	{
		Debug.Log("Cloud Reco update error " + updateError.ToString());
	}

	public void OnStateChanged(bool scanning)
	{
		mIsScanning = scanning;
		if (scanning)
		{
			// clear all known trackables
			ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
			// This runs each time scanning starts and drops targets enabled by earlier results.
			tracker.TargetFinder.ClearTrackables(false);
		}
	}

	public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
	{
		mTargetMetadata = targetSearchResult.MetaData;

		// Stop the target finder, i.e. we will get no further callbacks even if you point the camera at something
		mCloudRecoBehaviour.CloudRecoEnabled = false;

		// The metadata is parsed as JSON, and its campaign field names the campaign to open.
		MarkerMetadata meta = MarkerMetadata.CreateFromJSON (mTargetMetadata);
		string campaignId = meta.campaign;
		CampaignManager.instance.StartCampaignScene (CampaignManager.instance.GetCampaignById(campaignId, true), LoadSceneMode.Additive);

		if (ImageTargetTemplate)
		{
			// enable the new result with the same ImageTargetBehaviour
			ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
			ImageTargetBehaviour imageTargetBehaviour =
				(ImageTargetBehaviour)tracker.TargetFinder.EnableTracking(targetSearchResult, ImageTargetTemplate.gameObject);
			// The tracked copy is reset to the origin with identity rotation and unit scale.
			imageTargetBehaviour.transform.position = Vector3.zero;
			imageTargetBehaviour.transform.localRotation = Quaternion.identity;
			imageTargetBehaviour.transform.localScale = Vector3.one;
		}
		// Hides the not-found prompt once a marker is recognised, even when there is no template.
		MarkerNotFound.SetActive (false);
	}
}
