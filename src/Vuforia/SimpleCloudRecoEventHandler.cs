using UnityEngine;
using System;

namespace Vuforia
{
/// <summary>
/// A simple implementation of the ICloudRecoEventHandler.
/// In response to new search results, it deactivates cloud reco, hands the
/// target name to the template's bundle handler and enables tracking of the
/// found target with the attached ImageTargetBehaviour template.
/// </summary>
public class SimpleCloudRecoEventHandler : MonoBehaviour,
                                              ICloudRecoEventHandler
{
    
	/// <summary>
	/// Static so other scripts can reach it. It holds the behaviour found by the last instance to
	/// run Start, and is null until then or when that object has no CloudRecoBehaviour.
	/// </summary>
	public static CloudRecoBehaviour mCloudRecoBehaviour;
    /// <summary>
    /// Assigned only in OnInitialized; OnNewSearchResult dereferences it.
    /// </summary>
    ObjectTracker mImageTracker;
    
    #region PUBLIC_MEMBER_VARIABLES
    public ImageTargetBehaviour ImageTargetTemplate;
    #endregion //PUBLIC_MEMBER_VARIABLES

    #region STRUCTS
    public struct TargetSearchResult
    {
        public string TargetName;
        public string UniqueTargetId;
        public float TargetSize;
        public string MetaData;
        public byte TrackingRating;
        public IntPtr TargetSearchResultPtr;
    }
    #endregion //STRUCTS

    #region MONOBEHAVIOUR_METHODS
    void Start()
    {
        CloudRecoBehaviour cloudRecoBehaviour = GetComponent<CloudRecoBehaviour>();

        if (cloudRecoBehaviour)
        {

            cloudRecoBehaviour.RegisterEventHandler (this);
        }
		// Assigned even when null, replacing any earlier instance's value.
		mCloudRecoBehaviour = cloudRecoBehaviour;
    }
    #endregion

    #region ICloudRecoEventHandler_IMPLEMENTATION
    /// <summary>
    /// called when TargetFinder has been initialized successfully
    /// </summary>
    public void OnInitialized()
    {
        mImageTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
    }

    /// <summary>
    /// called when TargetFinder has encountered an error during initialization
    /// </summary>
    /// <param name="initError">TargetFinder.InitState error</param>
    public void OnInitError(TargetFinder.InitState initError)
    {
        Debug.Log("Cloud Reco initialization error: " +
                       initError.ToString());
        // Only these two states get a second, explanatory line; every other state is logged by the
        // line above alone.
        switch (initError)
        {
            case TargetFinder.InitState.INIT_ERROR_NO_NETWORK_CONNECTION:
                Debug.Log("Network Unavailable Please check your internet " +
                               "connection and try again.");
                break;

            case TargetFinder.InitState.INIT_ERROR_SERVICE_NOT_AVAILABLE:
                Debug.Log("Service Unavailable Failed to initialize app " +
                               "because the service is not available.");
                break;
        }
    }

    /// <summary>
    /// called when TargetFinder has encountered an error during update
    /// </summary>
    /// <param name="updateError">TargetFinder.UpdateState error</param>
    public void OnUpdateError(TargetFinder.UpdateState updateError)
    {
        Debug.Log("Cloud Reco update error: " + updateError.ToString());
        // Errors are only logged; nothing here retries or re-enables scanning.
        switch (updateError)
        {
            case TargetFinder.UpdateState.UPDATE_ERROR_AUTHORIZATION_FAILED:
                Debug.Log("Authorization Error The cloud recognition " +
                               "service access keys are incorrect " +
                               "or have expired.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_PROJECT_SUSPENDED:
                Debug.Log("Authorization Error The cloud recognition " +
                               "service has been suspended.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_NO_NETWORK_CONNECTION:
                Debug.Log("Network Unavailable Please check your internet " +
                               "connection and try again.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_SERVICE_NOT_AVAILABLE:
                Debug.Log("Service Unavailable The service is unavailable, " +
                               "please try again later.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_REQUEST_TIMEOUT:
                Debug.Log("Request Timeout The network request has timed out, " +
                               "please check your internet connection and try again.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_TIMESTAMP_OUT_OF_RANGE:
                Debug.Log("Clock Sync Error Please update the date and time " +
                               "and try again.");
                break;

            case TargetFinder.UpdateState.UPDATE_ERROR_UPDATE_SDK:
                Debug.Log("Unsupported Version The application is using an " +
                               "unsupported version of Vuforia.");
                break;
        }
    }

    /// <summary>
    /// called when the scanning state of CloudReco has changed
    /// </summary>
    /// <param name="scanning">indicates if cloud reco is scanning or not</param>
    public void OnStateChanged(bool scanning)
    {
		// The scan bar's visibility follows the cloud reco scanning state.
		ViewController.vAR_scan.ActivateScanBar(scanning);
    }

    /// <summary>
    /// called when TargetFinder has found a new target
    /// </summary>
    /// <param name="targetSearchResult">the TargetSearchResult</param>
    public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
    {
			// Scanning stops before the target is set up, so no further result arrives while the
			// previous content is replaced.
			mCloudRecoBehaviour.CloudRecoEnabled = false;

			// Copy name into ImageTargetbehaviour of template
			ImageTargetTemplate.gameObject.GetComponent<DefaultTrackableEventHandlerBundleLocal>().BundleName = targetSearchResult.TargetName;
		DefaultTrackableEventHandlerBundleLocal.ITActual = "0";
			// Unload(true) also destroys objects already loaded from the previous bundle, so its
			// content is removed before the new target is tracked.
			if(DefaultTrackableEventHandlerBundleLocal.bundle!=null){
				DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
			}
			// Previously enabled cloud targets are cleared so only the new result is tracked with
			// the template.
			mImageTracker.TargetFinder.ClearTrackables (false);
			// The as cast yields null if the enabled behaviour is not an ImageTargetBehaviour.
			ImageTargetBehaviour imageTargetBehaviour = mImageTracker.TargetFinder.EnableTracking(targetSearchResult, ImageTargetTemplate.gameObject) as ImageTargetBehaviour;

			if(imageTargetBehaviour!=null){
			mCloudRecoBehaviour.CloudRecoEnabled = false;
			}
    }
    #endregion //ICloudRecoEventHandler_IMPLEMENTATION
}//SimpleCloudRecoEventHandler

}//namespace Vuforia
