namespace Vuforia{
    using System.Collections;
    using System.IO;
    using UnityEngine;

    public class DefaultTrackableEventHandlerBundleLocal : MonoBehaviour,
                                                    ITrackableEventHandler{

        public string BundleName;
        public static bool onTrack;
        public static string AssetActual="0";
        public static AssetBundle bundle;
        public static string ITActual="0";
        bool found;
        bool loading;
        int runs;
        WWW www;
        WWW wwwVideo;
        FormatURLCloud urlCloud;
        private TrackableBehaviour mTrackableBehaviour;

/*********************
 * FUNCIONS UNTIY
 *********************/
        void Start()
        {
            urlCloud = GetComponent<FormatURLCloud>();
            if(!urlCloud) urlCloud = gameObject.AddComponent<FormatURLCloud>();
            // Set here too, so MenuShare can close it before any target is found (content opened by a link).
            MenuAplicacio.ImageTargetActual = this;
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
            // Not found yet, so this only hides the target's renderers and colliders: the shared
            // statics (go, onTrack, cloud reco) may belong to a target already shown.
            OnTrackingLost();
        }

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

        private void OnTrackingFound()
        {
            found = true;
            onTrack = true;
            MenuAplicacio.ImageTargetActual = this;
            if(PrefController.vibrate) Handheld.Vibrate();
            AudioSource audio = GameObject.Find("ARCamera").GetComponent<AudioSource>();
            audio.clip = Resources.Load("glup") as AudioClip;
            audio.Play();
            SetVisible(true);
            urlCloud.GetURLMetaData(BundleName);
            if(loading || (ITActual==BundleName && AssetActual==urlCloud.bundleName && Mine())) return;
            SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;
            if(MenuAplicacio.go!=null) Destroy(MenuAplicacio.go, 0);
            StartCoroutine(DownloadAndCache(urlCloud.bundleName, urlCloud.bundleMeta));
        }

        private void OnTrackingLost()
        {
            SetVisible(false);
            if(!found) return;
            found = false;
            onTrack = false;
            if(Mine()) Destroy(MenuAplicacio.go, 0);
            runs++;
            if(www!=null){
                www.Dispose();
                www=null;
            }
            if(wwwVideo!=null){
                wwwVideo.Dispose();
                wwwVideo=null;
            }
            Done();
            if(!ViewController.panel_share_video.activeInHierarchy &&
                        !ViewController.panel_share.activeInHierarchy){
                SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = true;
            }
            MenuAplicacio.firstparp=true;
        }

/*********************
 * Interface
 *********************/
        public void Tancar(){
            if(loading || Mine()) OnTrackingLost();
        }

/*********************
 * CORUTINES
 *********************/
        IEnumerator AddView(string id_model){
            WWW w=new WWW("http://www.stats-server.example/sion/addView.php?idmodel="+id_model+"&iddevice="+SystemInfo.deviceUniqueIdentifier.Replace(" ", string.Empty)+"&os="+SystemInfo.operatingSystem.Replace(" ", string.Empty)+"&device="+SystemInfo.deviceModel.Replace(" ", string.Empty)+"&type=cloud");
            yield return w;
        }

        // Every wait checks run: a loss (runs++) abandons this load.
        IEnumerator DownloadAndCache(string name, string metaUrl){
            int run = ++runs;
            loading = true;
            MenuAplicacio.onDownload = true;
            MenuAplicacio.progress = 0;
            WWW wwwMeta = new WWW(metaUrl);
            yield return wwwMeta;
            if(run != runs) yield break;
            JSONParserEstatic jpe = new JSONParserEstatic();
            BundleEstatic be = null;
            string versio = null;
            string videoVersio = null;
            if(File.Exists(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".txt"))){
                be = jpe.ParseString(File.ReadAllText(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".txt")));
                versio = be.Version;
                videoVersio = be.VideoVersion;
            }
            bool fromCache = be != null && File.Exists(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".sion"));
            string edit;
            string record;
            if(wwwMeta.error != null){
                if(!fromCache){
                    Debug.LogError("No connection and no cached content for " + name);
                    Done();
                    yield break;
                }
                edit = be.Edit;
                record = be.Record;
            }else{
                Bundle b = new JSONParser().ParseString(wwwMeta.text);
                edit = b.Edit;
                record = b.Record;
                StartCoroutine(AddView(name));
                System.DateTime start = System.DateTime.Now;
                if(b.Video!=null && (!File.Exists(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".mp4")) || videoVersio!=b.VideoVersion)){
                    wwwVideo = new WWW(b.Video);
                    while(Downloading(wwwVideo, start)){
                        yield return null;
                        if(run != runs) yield break;
                    }
                    if(wwwVideo.error == null) File.WriteAllBytes(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".mp4"), wwwVideo.bytes);
                }
                fromCache = fromCache && versio==b.Version;
                if(!fromCache){
                    www = new WWW(b.AndroidBundle);
                    WWW wwwThumb = new WWW(b.BundleDetailUrl);
                    start = System.DateTime.Now;
                    while(Downloading(www, start)){
                        yield return null;
                        if(run != runs) yield break;
                    }
                    yield return wwwThumb;
                    if(run != runs) yield break;
                    if(www.error != null){
                        Debug.LogError("WWW download had an error:" + www.error);
                        Done();
                        yield break;
                    }
                    File.WriteAllBytes(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".sion"), www.bytes);
                    File.WriteAllBytes(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".png"), wwwThumb.texture.EncodeToPNG());
                    if(bundle!=null) bundle.Unload(true);
                    bundle = www.assetBundle;
                    www = null;
                }
                // GenerateMetaData writes any non-null flag as "1", so only a record of 1 is passed on.
                File.WriteAllText(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".txt"), jpe.GenerateMetaData(b.Estatic,b.Sphere,b.Gyro,b.Resize,b.Drag,b.Edit,b.Reorientar,
                    System.Convert.ToInt32(record)==1 ? "1" : null,b.Version,b.VideoVersion));
            }
            if(fromCache){
                if(bundle!=null) bundle.Unload(true);
                AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(File.ReadAllBytes(DefaultTrackableEventHandlerBundleEstatic.CachePath(name, ".sion")));
                while(!acr.isDone){
                    MenuAplicacio.progress=acr.progress;
                    yield return null;
                }
                bundle = acr.assetBundle;
            }
            AssetActual = name;
            if(run != runs) yield break;
            Done();
            MenuAplicacio.go = Instantiate(bundle.mainAsset) as GameObject;
            MenuAplicacio.go.transform.parent = transform;
            MenuAplicacio.go.transform.localPosition = Vector3.zero;
            MenuAplicacio.go.transform.localRotation = Quaternion.identity;
            MenuAplicacio.isRecord = System.Convert.ToInt32(record)==1;
            if(edit!=null) MenuAplicacio.CheckEdit();
            ITActual = BundleName;
        }

/*********************
 * Funcions
 *********************/
        bool Mine(){
            return MenuAplicacio.go!=null && MenuAplicacio.go.transform.parent==transform;
        }

        void Done(){
            loading=false;
            MenuAplicacio.onDownload=false;
            MenuAplicacio.slow=false;
        }

        bool Downloading(WWW w, System.DateTime start){
            double temps = System.DateTime.Now.Subtract(start).TotalSeconds;
            if(temps > 20) MenuAplicacio.slow = (w.progress*100)/temps < 5;
            MenuAplicacio.progress = w.progress;
            return !w.isDone;
        }

        void SetVisible(bool visible){
            foreach (Renderer component in GetComponentsInChildren<Renderer>())
                component.enabled = visible;
            foreach (Collider component in GetComponentsInChildren<Collider>())
                component.enabled = visible;
        }
    }
}
