/*
 * Reacts to tracking changes on the attached target. A detected or tracked state shows the
 * target's child renderers, colliders and audio, and any other state hides and stops them. Found
 * also replaces the shared MenuAplicacio.go marker, can vibrate, and plays a loaded sound on the
 * ARCamera's audio source. Lost also disposes any pending download and resets shared menu flags.
 * The static onTrack flag holds the current state for other code.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandlerBundle : MonoBehaviour,
                                                     ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// It is null when no TrackableBehaviour is on this object, and then no tracking events
        /// arrive.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;


		public string BundleURLAndroid;
		public string BundleURLIPhone;
		public static bool onTrack=false;
		private WWW www;
		public int version;
		private GameObject go;

		private bool DownloadBundle;
		private AudioClip myaudio;


        
        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS
        
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

			// Starts hidden, so the children stay invisible until the first found event.
			OnTrackingLost(); 
        }
		
		    public void Update(){

    		  	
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
            // Both DETECTED and TRACKED count as found, and every other status hides the content.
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
			onTrack = true;
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();

			// The old marker object is destroyed here and a new empty one is created further down.
			if(MenuAplicacio.go!=null){    
		
			Destroy(MenuAplicacio.go,0.0f);		
			}

			if(PrefController.vibrate){Handheld.Vibrate();}

			myaudio = Resources.Load ("glup") as AudioClip;
			// Needs an object named ARCamera with an AudioSource. Without one, GameObject.Find
			// returns null and the next line throws.
			GameObject cam = GameObject.Find("ARCamera");
			cam.GetComponent<AudioSource>().clip =  myaudio;
			cam.GetComponent<AudioSource>().Play();
			
			if(!DownloadBundle && PrefController.vibrate){Handheld.Vibrate();}
			
            MenuAplicacio.go = new GameObject();

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = true;

			AudioSource[]  audio = GetComponentsInChildren<AudioSource>();
			foreach(AudioSource a in audio){
				a.GetComponent<AudioSource>().Play();
			}
        }


        private void OnTrackingLost()
        {
			onTrack = false;
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();

			if(MenuAplicacio.go!=null){			
			Destroy(MenuAplicacio.go,0.0f);
			}
            // Disable rendering:
            foreach (Renderer component in rendererComponents)
                component.enabled = false;
		
			AudioSource[]  audio = GetComponentsInChildren<AudioSource>();
			foreach(AudioSource a in audio){
				a.GetComponent<AudioSource>().Stop();
			}
			
            // Disable colliders:
            foreach (Collider component in colliderComponents)
                component.enabled = false;

			// The pending request is disposed and set to null, so a later loss does not dispose it
			// again. The menu's download and slow flags are cleared with it.
			if (www!=null){
			DownloadBundle=false;
			www.Dispose();
			www=null;
			MenuAplicacio.onDownload = false;
			MenuAplicacio.slow=false;
			}
			
			// This is set on every loss, whether or not a download was pending.
			MenuAplicacio.firstparp = true;
			
			
        }
        #endregion // PRIVATE_METHODS
    }
}
