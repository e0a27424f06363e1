/*
 * Reacts to target detection by fetching bundle metadata, downloading or reading a cached asset
 * bundle, and instantiating its main asset into the scene as MenuAplicacio.go.
 * OnTrackableStateChanged routes to OnTrackingFound, which cancels pending requests, gives
 * feedback and starts the DownloadAndCache coroutine; OnTrackingLost destroys the model, hides
 * renderers and colliders and resumes the object tracker and cloud recognition. CheckBundle and
 * CheckBundleEstatic copy metadata flags into fields that then steer Update and OnGUI each frame.
 * Much of the state is static and shared with other classes, notably
 * DefaultTrackableEventHandlerBundleLocal.bundle and AssetActual, which record the loaded bundle.
 * StartStatic and LoadStaticItem open content without a detected target.
 */
namespace Vuforia{
    using System.Collections;
    using UnityEngine;
    
    public class DefaultTrackableEventHandlerBundleEstatic : MonoBehaviour,
                                                    ITrackableEventHandler{
                                                
                                                        
        public static bool first=true;
        public static string ITActual="0";
        /// <summary>
        /// In-progress asynchronous load from cached bytes; it is set back to null once its bundle
        /// has been taken.
        /// </summary>
        public static AssetBundleCreateRequest acr;
        /// <summary>
        /// Metadata last parsed by DownloadAndCache; Update only acts while its BundleName matches
        /// AssetActual, so the flags belong to the model on screen.
        /// </summary>
        public static Bundle b;
        public static string BundleURLAndroid;
        public static string BundleURLIPhone;
        /// <summary>
        /// Metadata URL that DownloadAndCache requests; StartStatic replaces it.
        /// </summary>
        public static string BundleMeta;
        /// <summary>
        /// Metadata URL saved by StartStatic when retorn is true, so Retorn can reopen that
        /// content.
        /// </summary>
        public static string BundleMetaAnterior;
        int version;
        public static bool is_sphere;
        public static bool is_edit;
        bool is_resize;
        bool is_drag;
        public static bool is_gyro;
        bool is_reorientar;
        /// <summary>
        /// Vertical offset parsed from the Reorientar metadata value and added to the model's y
        /// position by DownloadAndCache.
        /// </summary>
        int posicioReorientar;
        /// <summary>
        /// True while a load coroutine runs; OnTrackingFound starts a new download only when it is
        /// false, and OnGUI hides the return button while it is true.
        /// </summary>
        bool DownloadBundle=false; 
        WWW www;
        WWW wwwMeta;
        WWW wwwVideo;
        public static bool onTrack;
        private AudioClip myaudio;
        protected System.IO.StreamReader reader;
        protected System.IO.FileInfo theSourceFile;
        /// <summary>
        /// Gates the one-time gyro attach in Update; set back to true each time a non-sphere model
        /// is placed.
        /// </summary>
        bool firsttime=true;
        /// <summary>
        /// Makes the finger hint start once per model; Retorn sets it back to true.
        /// </summary>
        bool firsttimeResize=true;
        bool te_retorn = false;
        public Camera selectedCamera;
        /// <summary>
        /// showFingers keeps the hint drawn, parp picks which of its two frames is shown.
        /// </summary>
        bool showFingers=false;
        bool parp = true;
        /// <summary>
        /// Timestamp shared by the hint timer in Parpadeig and the speed checks in
        /// DownloadAndCache.
        /// </summary>
        System.DateTime start;
        Quaternion rotacioARCamera = Quaternion.identity;
        private TrackableBehaviour mTrackableBehaviour;


        
/*********************
 * FUNCIONS UNTIY
 *********************/
        void Start()
        {
            // Without a TrackableBehaviour on this object nothing is registered and no tracking
            // events reach this handler.
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        public void Update(){
            // Per-frame work applies only when a model exists and the loaded bundle's name equals
            // AssetActual.
            if(MenuAplicacio.go != null && b!=null && string.Compare(DefaultTrackableEventHandlerBundleLocal.AssetActual,b.BundleName)==0){
                // Keeps cloud recognition off while the close button is visible, so another target
                // cannot replace the shown model.
                if(ViewController.vAR_close.activeInHierarchy && SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled){
                    SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;
                }
                // Waits until no download is running, then starts the three-second finger hint
                // once for a resizable model.
                if(is_resize && !MenuAplicacio.onDownload && firsttimeResize){
                    start = System.DateTime.Now;
                    showFingers=true;
                    Parpadeig();
                    firsttimeResize=false;
                }
                // On the first gyro frame the gyro is re-attached with the model's current
                // rotation as base; on later frames the model copies the camera rotation, tilted a
                // further -90 degrees about the left axis when reorientation is on.
                if(is_gyro){
    				if(firsttime) 
                    {
    					firsttime = false;
    					MenuAplicacio.Cam.GetComponent<GyroController>().DetachGyro();
    					MenuAplicacio.Cam.GetComponent<GyroController>().AttachGyro();
    					MenuAplicacio.Cam.GetComponent<GyroController>().cameraBase = Quaternion.Euler(MenuAplicacio.go.transform.rotation.eulerAngles);
    				}else{
    					MenuAplicacio.go.transform.rotation = MenuAplicacio.Cam.transform.rotation;
    					if (is_reorientar) 
    					{
    						MenuAplicacio.go.transform.Rotate(Vector3.left, -90);
    					}
    				}
                }
                // Shares firsttime with the gyro branch above, so whichever branch runs first
                // consumes it.
                if(is_sphere && firsttime){
                    firsttime = false;
                    MenuAplicacio.Cam.GetComponent<GyroController>().DetachGyro();
                    MenuAplicacio.Cam.GetComponent<GyroController>().AttachGyro();
                }
            }
		}

        /// <summary>
        /// Unity calls this with true on pause and false on resume; backPause is set in both cases,
        /// but the teardown runs only on resume.
        /// </summary>
        public void OnApplicationPause(bool pause) {
        MenuAplicacio.backPause = true;
        if (pause == false)
        {
            // Clearing AssetActual makes the next name comparison fail, so the bundle is loaded
            // again instead of reused.
            DefaultTrackableEventHandlerBundleLocal.AssetActual="0";
            ViewController.vAR_close.SetActive(false);
            MenuAplicacio.shaderManager.deleteShader();
            // Unload(true) also destroys objects loaded from the bundle.
            if (DefaultTrackableEventHandlerBundleLocal.bundle != null) DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
            if (MenuAplicacio.go != null) Destroy(MenuAplicacio.go, 0);
        }
      }

        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // DETECTED and TRACKED count as found; any other status runs the lost path.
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
            // Disposing a pending bundle or video request and clearing DownloadBundle lets the
            // download below restart for the new detection.
            if(www!=null){
                DownloadBundle=false;
                www.Dispose();
                www=null;
            }
            if(wwwVideo!=null){
                DownloadBundle=false;
                wwwVideo.Dispose();
                wwwVideo=null;
            }
            MenuAplicacio.onDownload=false;
            MenuAplicacio.slow=false;
            ViewController.vAR_close.SetActive(true);
            onTrack = true;
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();
            if(PrefController.vibrate) Handheld.Vibrate();
            MenuAplicacio.ARCamera.GetComponent<AddCameraShaderTimed>().AddShader();
            MenuAplicacio.ARCamera.GetComponent<AudioSource>().clip = Resources.Load("glup") as AudioClip;
            MenuAplicacio.ARCamera.GetComponent<AudioSource>().Play();
            // Removes any previous model before DownloadAndCache instantiates a new one.
            if(MenuAplicacio.go!=null)Destroy(MenuAplicacio.go, 0);
            // If only the metadata request is in flight, neither disposal above ran,
            // DownloadBundle stays true and no second coroutine starts.
            if(!DownloadBundle){
                if(PrefController.vibrate) Handheld.Vibrate();
                StartCoroutine(DownloadAndCache());
            }
            foreach (Collider component in colliderComponents)
                component.enabled = true;
            
        }

        private void OnTrackingLost()
        {
            // Sending OnClick to the video button stops a recording in progress.
            if(StartStopRecordVideo.recording){
                ViewController.vAR_video.SendMessage("OnClick");
            }
            onTrack = false;
            MenuAplicacio.ARCameraLight.GetComponent<Light>().enabled = true;
            MenuAplicacio.ARCameraBoxCollider.enabled = false;
            MenuAplicacio.static5.enabled=false;
                    MenuAplicacio.texture.enabled=false;
            // Removes the Rigidbody from the object named ARCamera.
            Destroy(GameObject.Find("ARCamera").GetComponent<Rigidbody>());
            MenuAplicacio.mDragBehaviour.enabled=false;
            MenuAplicacio.mResizeBehaviour.enabled=false;

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
            Collider[] colliderComponents = GetComponentsInChildren<Collider>();
            if(MenuAplicacio.go != null) Destroy(MenuAplicacio.go,0);
            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            // Tracker and cloud recognition resume only when neither share panel is open, so
            // scanning stays paused while sharing.
            if(!ViewController.panel_share_video.activeInHierarchy &&
                        !ViewController.panel_share.activeInHierarchy){
                TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
                if(!SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled){
                    SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = true;
                }
            }      
            // Same cancellation as on detection, so a lost target does not keep downloading.
            if(www!=null){
                DownloadBundle=false;
                www.Dispose();
                www=null;
            }
            if(wwwVideo!=null){
                DownloadBundle=false;
                wwwVideo.Dispose();
                wwwVideo=null;
            }
            MenuAplicacio.onDownload=false;
            MenuAplicacio.slow=false;
            MenuAplicacio.firstparp=true;
        }

        /// <summary>
        /// Returns to the previous content: for sphere content the AR camera is turned back on,
        /// then StartStatic reopens BundleMetaAnterior with retorn false, which hides the return
        /// button and keeps the saved URL.
        /// </summary>
        public void Retorn(){
            firsttimeResize = true;
            if(is_sphere){
                MenuAplicacio.Cam.GetComponent<Camera>().enabled=false;
                MenuAplicacio.ARCamera.GetComponent<Camera>().enabled=true;
            } 
            StartStatic(BundleMetaAnterior, false);
        }
/*********************
 * Interface
 *********************/

        public void OnGUI(){
            // The return button is shown only when a return target exists, content is open,
            // MenuAplicacio on ARCamera is enabled and no download runs.
            if(te_retorn){
                if(ViewController.vAR_close.activeInHierarchy && MenuAplicacio.ARCamera.GetComponent<MenuAplicacio>().enabled  && !DownloadBundle && !ViewController.vAR_retorn.activeInHierarchy) ViewController.vAR_retorn.SetActive(true);
            }else{
                if(ViewController.vAR_retorn.activeInHierarchy) ViewController.vAR_retorn.SetActive(false);
            }
    		// The hint is drawn at the bottom left, one sixth of the screen height wide and one
    		// third tall; on a 1080 pixel high screen that is a 180 by 360 rectangle at (0, 720).
    		if(is_resize && showFingers && !MenuAplicacio.putFace){
                if(parp)
                    GUI.DrawTexture (new Rect(0,Screen.height-Screen.height/3, Screen.height/6, Screen.height/3), Resources.Load("dits1") as Texture2D);
                else
                    GUI.DrawTexture (new Rect(0,Screen.height-Screen.height/3, Screen.height/6, Screen.height/3), Resources.Load("dits2") as Texture2D);
            }
        }
        public void Tancar(){
            // Acts only while content is shown; for sphere content it switches back to the AR
            // camera before the lost-tracking teardown.
            if(ViewController.vAR_close.activeInHierarchy){
                MenuAplicacio.shaderManager.deleteShader();
                ViewController.vAR_close.SetActive(false);
                if(is_sphere){ 
                    MenuAplicacio.Cam.GetComponent<Camera>().enabled=false;
                    MenuAplicacio.ARCamera.GetComponent<Camera>().enabled=true;
                }
                OnTrackingLost();
                
            }
        }

/*********************
 * CORUTINES
 *********************/

        IEnumerator AddView(string id_model){
            // Reports a view with the model id and the device id, OS and model with spaces
            // removed; the response is not read.
            WWW w=new WWW("http://www.stats-server.example/sion/addView.php?idmodel="+id_model+"&iddevice="+SystemInfo.deviceUniqueIdentifier.Replace(" ", string.Empty)+"&os="+SystemInfo.operatingSystem.Replace(" ", string.Empty)+"&device="+SystemInfo.deviceModel.Replace(" ", string.Empty)+"&type=estatic");
            yield return w;
        }

        IEnumerator WaitHalfSecond(){
            // Together with Parpadeig this forms a loop that toggles every half second.
            yield return new WaitForSeconds(0.5f);
            Parpadeig();
        }
        public void Parpadeig(){
            // Toggles parp and schedules itself again until three seconds after start, giving
            // about six toggles, then hides the hint.
            System.TimeSpan diff = System.DateTime.Now.Subtract(start);
            var temps = diff.TotalSeconds;
            if(temps < 3){
                parp = !parp;
                StartCoroutine("WaitHalfSecond");
            }else{
                showFingers=false;
            }
        }
        
        IEnumerator DownloadAndCache(){
            JSONParserEstatic jpe = new JSONParserEstatic();
            // Flags are raised before the metadata request so other callers see a download in
            // progress.
            DownloadBundle=true;
            MenuAplicacio.onDownload=true;
            MenuAplicacio.progress=0;
            wwwMeta = new WWW(BundleMeta);
            yield return wwwMeta;
            JSONParser parser = new JSONParser();
            // The response is parsed even when the request failed; in that case the name comes
            // from this target's transform so its cached files can still be found.
            b=parser.ParseString(wwwMeta.text);
            if (wwwMeta.error != null) {
                b.SetBundleName(transform.name);
            }
            string versioMetadata=b.Version;
            // Flags are set from metadata before the bundle URL is chosen, since is_sphere affects
            // that choice.
            CheckBundle(b);
            string BundleURL;
            // Sphere content needs the gyro; without it a fixed fallback bundle URL is used and
            // the version forced to "-1".
            if(!Input.gyro.enabled && is_sphere){
                is_sphere=false;
                versioMetadata="-1";
                BundleURL="https://dl.dropboxusercontent.com/s/YOUR_FILE_ID/android_cantopen.unity3d?dl=1&token_hash=YOUR_TOKEN_HASH";
            }else{
                BundleURL = b.AndroidBundle;
            }
            // Tracking and cloud recognition stay stopped while content loads.
            TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
            SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;
            // When the bundle with this name is already current the whole load is skipped and only
            // placement below runs.
            if(string.Compare(DefaultTrackableEventHandlerBundleLocal.AssetActual,b.BundleName)!=0){
                StartCoroutine(AddView(b.BundleName));
                // The current bundle is unloaded early only for metadata versions "0", "-1" and
                // "-2".
                if(DefaultTrackableEventHandlerBundleLocal.bundle!=null) if(string.Compare(versioMetadata,"0")==0 || string.Compare(versioMetadata,"-1")==0 || string.Compare(versioMetadata,"-2")==0)
                    DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
                string versioBundle;
                string videoVersioBundle;
                // The cached .txt holds the versions of the cached bundle and video; when it is
                // absent both are null, which differs from any non-null metadata version and
                // forces a download.
                if(System.IO.File.Exists(CachePath(b.BundleName, ".txt"))){
                    theSourceFile = new System.IO.FileInfo (CachePath(b.BundleName, ".txt"));
                    reader = theSourceFile.OpenText();
                    BundleEstatic be=jpe.ParseString(reader.ReadToEnd());
                    versioBundle = be.Version;
                    videoVersioBundle = be.VideoVersion;
                }else{
                    versioBundle=null;
                    videoVersioBundle=null;
                }
                // With failed metadata the cached versions are taken as current, so versioBundle
                // equals versioMetadata and the cached bundle is used.
                if (wwwMeta.error != null) {
                    b.SetVersion(versioBundle);
                    b.SetVideoVersion(videoVersioBundle);
                    versioMetadata=versioBundle;
                }
                if (reader != null) reader.Close();
                // Offline with no cached bundle there is nothing to show, so the flags are cleared
                // and the coroutine ends.
                if (wwwMeta.error != null && !System.IO.File.Exists(CachePath(b.BundleName, ".sion"))) {
                    DownloadBundle=false;
                    MenuAplicacio.onDownload=false;
                    yield break;
                }
                if(b.Video!=null){
                    // The video is fetched when no cached mp4 exists or its cached version
                    // differs.
                    if(!System.IO.File.Exists(CachePath(b.BundleName, ".mp4")) || videoVersioBundle!=b.VideoVersion){
                        wwwVideo = new WWW(b.Video);
                        start = System.DateTime.Now;
                        while (!wwwVideo.isDone){
                            System.TimeSpan diff = System.DateTime.Now.Subtract(start);
                            var temps = diff.TotalSeconds;
                            // After 20 seconds, less than 5 percent per second marks the download
                            // slow; at 25 seconds with progress 0.5 that is 50 / 25 = 2, so slow
                            // is set.
                            if(temps > 20){
                                if((wwwVideo.progress*100)/temps < 5) MenuAplicacio.slow = true;
                                else MenuAplicacio.slow = false;
                            }
                            MenuAplicacio.onDownload=true;
                            MenuAplicacio.progress=wwwVideo.progress;
                            yield return null;
                        }
                        yield return wwwVideo;
                        // The video file is written only on success, leaving any older cached copy
                        // on failure.
                        if(wwwVideo.error == null) System.IO.File.WriteAllBytes(CachePath(b.BundleName, ".mp4"), wwwVideo.bytes);
                    }
                }
                // The bundle is downloaded when no cached .sion exists or its version differs from
                // the metadata; otherwise it is read from the cache.
                if(!System.IO.File.Exists(CachePath(b.BundleName, ".sion")) || versioBundle!=versioMetadata){
                    www = new WWW(BundleURL);
                    // The thumbnail downloads alongside the bundle and is awaited after it.
                    WWW wwwThumb = new WWW(b.BundleDetailUrl);
                    start = System.DateTime.Now;
                    while (!www.isDone){
                        System.TimeSpan diff = System.DateTime.Now.Subtract(start);
                        var temps = diff.TotalSeconds;
                        if(temps > 20){
                            if((www.progress*100)/temps < 5) MenuAplicacio.slow = true;
                            else MenuAplicacio.slow = false;
                        }
                        MenuAplicacio.onDownload=true;
                        MenuAplicacio.progress=www.progress;
                        yield return null;
                    }
                    MenuAplicacio.onDownload=false;
                    MenuAplicacio.slow=false;
                    yield return www;
                    yield return wwwThumb;
                    // The exception ends the coroutine before any cache file is written.
                    if (www.error != null) {
                        throw new System.Exception("WWW download had an error:" + www.error);
                    }
                    System.IO.File.WriteAllBytes(CachePath(b.BundleName, ".sion"), www.bytes);
                    System.IO.File.WriteAllBytes(CachePath(b.BundleName, ".png"), wwwThumb.texture.EncodeToPNG());
                    // This metadata text is what the version check above reads on later runs.
                    System.IO.File.WriteAllText(CachePath(b.BundleName, ".txt"), jpe.GenerateMetaData(b.Estatic,b.Sphere,b.Gyro,b.Resize,b.Drag,b.Edit,b.Reorientar,b.Record,b.Version,b.VideoVersion));
                    // The previous bundle is unloaded with its objects so only one bundle stays
                    // loaded.
                    if(DefaultTrackableEventHandlerBundleLocal.bundle!=null) DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
                    DefaultTrackableEventHandlerBundleLocal.bundle = www.assetBundle;

                }else{
                    MenuAplicacio.onDownload=true;
                    // Loads the cached bytes asynchronously, reporting progress each frame.
                    acr = AssetBundle.LoadFromMemoryAsync(System.IO.File.ReadAllBytes(CachePath(b.BundleName, ".sion")));
                    while (!acr.isDone)
                    {
                        MenuAplicacio.progress=acr.progress;
                        yield return null;
                    }
                    MenuAplicacio.onDownload=false;
                    if(DefaultTrackableEventHandlerBundleLocal.bundle!=null) DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
                    DefaultTrackableEventHandlerBundleLocal.bundle = acr.assetBundle;
                    acr=null;
                }
            }
            MenuAplicacio.onDownload=false;
            // AssetActual is set even when loading was skipped, marking this bundle as current.
            DefaultTrackableEventHandlerBundleLocal.AssetActual=b.BundleName;
            // The model is created only while the target is still tracked; a loss during loading
            // sets onTrack false.
            if(onTrack){
                ViewController.vAR_close.SetActive(true);
                MenuAplicacio.go = Instantiate(DefaultTrackableEventHandlerBundleLocal.bundle.mainAsset) as GameObject;
                if(!is_sphere){
                    firsttime=true;
                    MenuAplicacio.ARCamera.transform.rotation=rotacioARCamera;
                    if(!is_reorientar){
                        // The model takes the static object's pose; with reorientation
                        // posicioReorientar is added to y, so y 0.2 with offset 2 gives 2.2.
                        MenuAplicacio.go.transform.position=new Vector3(MenuAplicacio.static_object.transform.position.x,
                                                                          MenuAplicacio.static_object.transform.position.y,
                                                                          MenuAplicacio.static_object.transform.position.z);
                    }else{
                        MenuAplicacio.go.transform.position=new Vector3(MenuAplicacio.static_object.transform.position.x,
                                                                          MenuAplicacio.static_object.transform.position.y+posicioReorientar,
                                                                          MenuAplicacio.static_object.transform.position.z);
                    }             
                    MenuAplicacio.go.transform.rotation=MenuAplicacio.static_object.transform.rotation;
                }else{
                    // For sphere content the gyro camera replaces the AR camera and the model is
                    // centred on it.
                    MenuAplicacio.ARCamera.GetComponent<Camera>().enabled=false;
                    MenuAplicacio.Cam.GetComponent<Camera>().enabled=true;
                    MenuAplicacio.go.transform.position=MenuAplicacio.Cam.transform.position;
                }
                if(is_edit){
                    MenuAplicacio.CheckEdit();
                }
            }
            DownloadBundle=false;
        }


        /// <summary>
        /// Opens a cached bundle with given metadata and no network request; FileName is both the
        /// cache name and the new AssetActual, and File.ReadAllBytes throws if its .sion file is
        /// missing.
        /// </summary>
        public IEnumerator LoadStaticItem(string FileName, BundleEstatic be)
        {
            MenuAplicacio.ARCamera.transform.rotation=Quaternion.identity;
            TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
            DownloadBundle=true;
            MenuAplicacio.progress=0;
            MenuAplicacio.onDownload=true;
            // onTrack is set so the shown content counts as tracked, as a detection would.
            onTrack = true;
            CheckBundleEstatic(be);
            
            // Reloads only when a different bundle is current; otherwise the loaded one is reused.
            if(string.Compare(DefaultTrackableEventHandlerBundleLocal.AssetActual,FileName)!=0){
                acr = AssetBundle.LoadFromMemoryAsync(System.IO.File.ReadAllBytes(CachePath(FileName, ".sion")));
                while (!acr.isDone)//let the bundle load so it doesnt time out
                {
                MenuAplicacio.progress=acr.progress;
                    yield return null;
                }
                MenuAplicacio.onDownload=false;
                if(DefaultTrackableEventHandlerBundleLocal.bundle!=null) DefaultTrackableEventHandlerBundleLocal.bundle.Unload(true);
                DefaultTrackableEventHandlerBundleLocal.bundle = acr.assetBundle;
                acr=null;
            }
            DefaultTrackableEventHandlerBundleLocal.AssetActual=FileName;
            ViewController.vAR_close.SetActive(true);
            MenuAplicacio.go = Instantiate(DefaultTrackableEventHandlerBundleLocal.bundle.mainAsset) as GameObject;
            if(!is_sphere){
                firsttime=true;
                MenuAplicacio.ARCamera.transform.rotation=rotacioARCamera;
                // Unlike DownloadAndCache, no reorientation offset is applied here.
                MenuAplicacio.go.transform.position=new Vector3(MenuAplicacio.static_object.transform.position.x,
                                                                  MenuAplicacio.static_object.transform.position.y,
                                                                  MenuAplicacio.static_object.transform.position.z);
                MenuAplicacio.go.transform.rotation=MenuAplicacio.static_object.transform.rotation;
            }else{
                MenuAplicacio.ARCamera.GetComponent<Camera>().enabled=false;
                MenuAplicacio.Cam.GetComponent<Camera>().enabled=true;
                MenuAplicacio.go.transform.position=MenuAplicacio.Cam.transform.position;
            }
            if(is_edit){
                MenuAplicacio.CheckEdit();
            }
            // Leaves the info panel for the AR view once the model is placed.
            ViewController.panel_info.SetActive(false);
            ViewController.panel_AR.SetActive(true);
            MenuAplicacio.onDownload=false;
            DownloadBundle=false;
        }
/*********************
 * Funcions
 *********************/
        public void StartStatic(string url, bool retorn){
            // Saves the current URL first when retorn is true, then runs the detection path, which
            // downloads from the new URL.
            if(retorn) BundleMetaAnterior = BundleMeta;
            BundleMeta = url;
            te_retorn = retorn;
            OnTrackingFound();
        }

        public void recreate(){
            // Runs the detection path again; the model is destroyed and, with the same bundle
            // current, placed anew without reloading.
            OnTrackingFound();
        }

        internal static string CachePath(string name, string extension){
            // Builds a path under persistentDataPath, e.g. name "abc" with ".sion" gives
            // persistentDataPath/abc.sion, and throws when the resolved path leaves that folder,
            // as with "../x".
            string path = Application.persistentDataPath + "/" + name + extension;
            // The trailing separator stops a sibling folder sharing the prefix from passing the
            // StartsWith test.
            string basePath = System.IO.Path.GetFullPath(Application.persistentDataPath).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
            if(!System.IO.Path.GetFullPath(path).StartsWith(basePath, System.StringComparison.Ordinal)){
                throw new System.Exception("Invalid bundle name: " + name);
            }
            return path;
        }

        private void CheckBundle(Bundle bu){
            // Each flag is set when its metadata field is non-null; resize and drag also enable
            // their behaviours here, and OnTrackingLost disables them.
            if(bu.Sphere!=null){
                is_sphere=true;
            }else{
                is_sphere=false;
            }
            if(bu.Resize!=null){
                is_resize=true;
                MenuAplicacio.mResizeBehaviour.enabled=true;
            }else{
                is_resize=false;
            }
            if(bu.Drag!=null){
                is_drag=true;
                MenuAplicacio.mDragBehaviour.enabled=true;
            }else{
                is_drag=false;
            }
            // Gyro mode also requires the device gyro to be enabled.
            if(bu.Gyro!=null && Input.gyro.enabled){
                is_gyro=true;
            }else{
                is_gyro=false;
            }
            if(bu.Edit!=null){
                is_edit=true;
            }else{
                is_edit=false;
            }
            if(bu.Reorientar!=null){
                is_reorientar=true;
                // Convert.ToInt32 throws on a non-numeric string.
                posicioReorientar=System.Convert.ToInt32(bu.Reorientar);
            }else{
                is_reorientar=false;
            }
            // Convert.ToInt32 of null is 0, so missing Record leaves recording off; only the value
            // 1 enables it.
            if(System.Convert.ToInt32(bu.Record)!=1){
				MenuAplicacio.isRecord=false;
            }else{
				MenuAplicacio.isRecord=true;
            }
        }

        private void CheckBundleEstatic(BundleEstatic bu){
            // Same rules as CheckBundle, applied to cached metadata.
            if(bu.Sphere!=null){
                is_sphere=true;
            }else{
                is_sphere=false;
            }
            if(bu.Resize!=null){
                is_resize=true;
                MenuAplicacio.mResizeBehaviour.enabled=true;
            }else{
                is_resize=false;
            }
            if(bu.Drag!=null){
                is_drag=true;
                MenuAplicacio.mDragBehaviour.enabled=true;
            }else{
                is_drag=false;
            }
            if(bu.Gyro!=null && Input.gyro.enabled){
                is_gyro=true;
            }else{
                is_gyro=false;
            }
            if(bu.Edit!=null){
                is_edit=true;
            }else{
                is_edit=false;
            }
            if(bu.Reorientar!=null){
                is_reorientar=true;
                posicioReorientar=System.Convert.ToInt32(bu.Reorientar);
            }else{
                is_reorientar=false;
            }
            if(System.Convert.ToInt32(bu.Record)!=1){
				MenuAplicacio.isRecord=false;
            }else{
				MenuAplicacio.isRecord=true;
            }
        }

        public void rotateModel(bool rotate){
            // Resets the model to the static object's rotation, turned 180 degrees about the down
            // axis when rotate is true; without tracking or a model nothing changes.
            if(onTrack && MenuAplicacio.go!=null){
                MenuAplicacio.go.transform.rotation=MenuAplicacio.static_object.transform.rotation;
                if(rotate){
                    MenuAplicacio.go.transform.Rotate(Vector3.down, 180.0f);
                }
            }
        }

        public static bool isStatic(){
            // The close button's visibility is the marker this class uses for content being shown.
            return ViewController.vAR_close.activeInHierarchy;
        }

    }
}
