// Stand-in for Vuforia's cloud recognition (plain, for running the scripts off-device): the host reports what the cloud finds.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vuforia
{
    public interface ICloudRecoEventHandler
    {
        void OnInitialized();
        void OnInitError(TargetFinder.InitState initError);
        void OnUpdateError(TargetFinder.UpdateState updateError);
        void OnStateChanged(bool scanning);
        void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
    }

    public class CloudRecoBehaviour : MonoBehaviour
    {
        readonly List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();
        bool started, recoEnabled;

        public bool CloudRecoEnabled
        {
            get { return recoEnabled; }
            set
            {
                if (recoEnabled == value) return;
                recoEnabled = value;
                foreach (var h in handlers.ToArray()) h.OnStateChanged(value);
            }
        }

        // Handlers registering after Start (theirs ran later) are told at once.
        public void RegisterEventHandler(ICloudRecoEventHandler handler)
        {
            handlers.Add(handler);
            if (started) handler.OnInitialized();
        }

        void Start()
        {
            started = true;
            foreach (var h in handlers.ToArray()) h.OnInitialized();
        }

        // Host calls: the cloud service answers.
        public bool ReportFound(string targetName)
        {
            if (!recoEnabled) return false;
            // A new id on every report, even for the same target; the real cloud gives each target
            // one fixed id.
            var result = new TargetFinder.TargetSearchResult { TargetName = targetName, UniqueTargetId = Guid.NewGuid().ToString("N") };
            foreach (var h in handlers.ToArray()) h.OnNewSearchResult(result);
            return true;
        }

        public void ReportInitError(TargetFinder.InitState state)
        {
            foreach (var h in handlers.ToArray()) h.OnInitError(state);
        }

        public void ReportUpdateError(TargetFinder.UpdateState state)
        {
            foreach (var h in handlers.ToArray()) h.OnUpdateError(state);
        }
    }

    public class TargetFinder
    {
        public enum InitState { INIT_DEFAULT, INIT_RUNNING, INIT_SUCCESS, INIT_ERROR_NO_NETWORK_CONNECTION, INIT_ERROR_SERVICE_NOT_AVAILABLE }

        public enum UpdateState
        {
            UPDATE_NO_MATCH, UPDATE_NO_REQUEST, UPDATE_RESULTS_AVAILABLE, UPDATE_ERROR_AUTHORIZATION_FAILED,
            UPDATE_ERROR_PROJECT_SUSPENDED, UPDATE_ERROR_NO_NETWORK_CONNECTION, UPDATE_ERROR_SERVICE_NOT_AVAILABLE,
            UPDATE_ERROR_BAD_FRAME_QUALITY, UPDATE_ERROR_UPDATE_SDK, UPDATE_ERROR_TIMESTAMP_OUT_OF_RANGE, UPDATE_ERROR_REQUEST_TIMEOUT
        }

        public struct TargetSearchResult
        {
            public string TargetName;
            public string UniqueTargetId;
        }

        readonly List<ImageTargetBehaviour> copies = new List<ImageTargetBehaviour>();

        public void ClearTrackables(bool destroyGameObjects)
        {
            foreach (var tb in copies)
            {
                TrackerManager.Instance.GetStateManager().Unregister(tb);
                if (destroyGameObjects && tb) Object.Destroy(tb.gameObject);
            }
            copies.Clear();
        }

        public TrackableBehaviour EnableTracking(TargetSearchResult result, GameObject template)
        {
            GameObject copy = (GameObject)Object.Instantiate(template);
            copy.name = result.TargetName;
            var tb = copy.GetComponent<ImageTargetBehaviour>();
            tb.mTrackableName = result.TargetName;
            copies.Add(tb);
            TrackerManager.Instance.GetStateManager().Register(tb);
            return tb;
        }
    }
}
