// Stand-in for Vuforia's tracker manager, trackers and behaviours (plain, for running the scripts off-device).
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackerEventHandler
    {
        void OnInitialized();
        void OnTrackablesUpdated();
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; internal set; } = new TrackerManager();

        readonly StateManager stateManager = new StateManager();
        ObjectTracker objectTracker;

        public T GetTracker<T>() where T : Tracker { return (objectTracker ??= new ObjectTracker()) as T; }
        public StateManager GetStateManager() { return stateManager; }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }
        public bool Start() { return IsActive = true; }
        public void Stop() { IsActive = false; }
    }

    public class ObjectTracker : Tracker
    {
        public TargetFinder TargetFinder { get; } = new TargetFinder();
        public DataSet CreateDataSet() { return new DataSet(); }
        public bool ActivateDataSet(DataSet dataSet) { return dataSet.Loaded; }
    }

    public class VuforiaBehaviour : MonoBehaviour
    {
        readonly List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();

        // The tracker is ready at once in this stand-in.
        public void RegisterTrackerEventHandler(ITrackerEventHandler handler)
        {
            // OnTrackablesUpdated is never called here; Vuforia calls it after every camera frame.
            handlers.Add(handler);
            handler.OnInitialized();
        }
    }

    public class UserDefinedTargetBuildingBehaviour : MonoBehaviour
    {
        public bool scanning;
        public void StartScanning() { scanning = true; }
    }

    // Host call: fresh Vuforia singletons between tests.
    public static class VuforiaHost
    {
        public static void Reset()
        {
            TrackerManager.Instance = new TrackerManager();
            CameraDevice.ResetDevice();
            VuforiaRenderer.Instance = new VuforiaRenderer();
        }
    }
}
