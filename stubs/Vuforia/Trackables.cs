// Stand-in for Vuforia's trackables, state manager and data sets (plain, for running the scripts off-device).
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackable { string Name { get; } }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        record NamedTrackable(string Name) : ITrackable;

        [SerializeField] internal string mTrackableName = "";
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get { return mTrackableName; } }
        public ITrackable Trackable { get { return new NamedTrackable(mTrackableName); } }
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

        // Host call: the camera sees (or loses) the target.
        public void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour { }

    public class StateManager
    {
        readonly List<TrackableBehaviour> trackables = new List<TrackableBehaviour>();

        internal void Register(TrackableBehaviour tb) { trackables.Add(tb); }
        internal void Unregister(TrackableBehaviour tb) { trackables.Remove(tb); }

        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            trackables.RemoveAll(t => !t);
            return trackables.ToArray();
        }
    }

    public class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public class DataSet
    {
        bool loaded;

        internal bool Loaded { get { return loaded; } }

        /// <summary>
        /// The storage type is ignored and the path is opened as given; Vuforia resolves it against
        /// app storage for STORAGE_APP and STORAGE_APPRESOURCE.
        /// </summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            XDocument doc;
            try { doc = XDocument.Load(path); }
            catch (System.Exception) { return false; }
            foreach (XElement target in doc.Descendants("ImageTarget"))
            {
                var tb = new GameObject((string)target.Attribute("name")).AddComponent<ImageTargetBehaviour>();
                tb.mTrackableName = tb.gameObject.name;
                TrackerManager.Instance.GetStateManager().Register(tb);
            }
            return loaded = true;
        }
    }
}
