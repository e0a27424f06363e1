/*
 * Shows, hides and sounds the objects under a tracked target according to its tracking state.
 * Start registers this component with the TrackableBehaviour on the same object, then hides
 * everything at once. Each later state change arrives through OnTrackableStateChanged, which sends
 * DETECTED and TRACKED to OnTrackingFound and every other status to OnTrackingLost. The found path
 * enables every Renderer and Terrain below this object and plays each AudioSource; the lost path
 * disables them and pauses the audio.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class TrackableEventHandlerWithAudio : MonoBehaviour,
                                          ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
 
        /// <summary>
        /// Set once in Start; the found and lost paths read its TrackableName for their log lines.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;
 
        #endregion // PRIVATE_MEMBER_VARIABLES
 
 
 
        #region UNTIY_MONOBEHAVIOUR_METHODS
 
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
            // Runs before any tracking callback, so child content starts hidden and silent until
            // the target is first detected.
            OnTrackingLost();
        }
 
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS
 
 
 
        #region PUBLIC_METHODS
 
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
 
        #endregion // PUBLIC_METHODS
 
 
 
        #region PRIVATE_METHODS
 
        private void OnTrackingFound()
        {
            // Enable rendering:
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }
            
            //Enable terrain
            
            Terrain[] terrainComponents = GetComponentsInChildren<Terrain>();
            foreach (Terrain component in terrainComponents)
            {
                component.enabled = true;
            }
            
            // Reply audio when target is found
            AudioSource[] audioComponents = GetComponentsInChildren< AudioSource >();
            foreach (AudioSource component in audioComponents)
            {
                // Play is called on each found event, including every re-detection after a loss.
                component.GetComponent<AudioSource>().Play();
            }
 
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }
 
 
        private void OnTrackingLost()
        {
            // Disable rendering:
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }
		
			// Stop audio when lost
			AudioSource[] audioComponents = GetComponentsInChildren< AudioSource >();
            foreach (AudioSource component in audioComponents)
            {
                // Pause rather than Stop, so each source keeps its playback position while the
                // target is away.
                component.GetComponent<AudioSource>().Pause();
            }
			
			// Disable Terrain
			Terrain[] terrainComponents = GetComponentsInChildren<Terrain>();
            foreach (Terrain component in terrainComponents)
            {
                component.enabled = false;
            }
 
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
 
        #endregion // PRIVATE_METHODS
    }
}
