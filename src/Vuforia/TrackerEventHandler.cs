/*
 * Registers itself with the VuforiaBehaviour on the same object, if one exists. Both tracker
 * callbacks are empty, so the events they receive have no effect.
 */
using UnityEngine;

namespace Vuforia
{
    public class TrackerEventHandler : MonoBehaviour, ITrackerEventHandler
    {

        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            VuforiaBehaviour vuforiaBehaviour = GetComponent<VuforiaBehaviour>();
            if (vuforiaBehaviour)
            {
                vuforiaBehaviour.RegisterTrackerEventHandler(this);
            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS

        #region PUBLIC_METHODS

        /// <summary>
        /// Called by the tracker once initialization is done; nothing happens here.
        /// </summary>
        public void OnInitialized()
        {
        }

        public void OnTrackablesUpdated()
        {
        }

        #endregion // PUBLIC_METHODS
    }
}
