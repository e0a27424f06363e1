using System.Collections;
using System.IO;
using UnityEngine;
using Vuforia;
using System;

/// <summary>
/// Holds the AR session state in statics, so other scripts read and change it without a reference
/// to this component.
/// </summary>
public class MenuAplicacio : MonoBehaviour
{
	public GameObject DownloadParticle;
	public static MenuShare MenuShare;
	public UILabel DownloadLabel;
	
	public static bool frontalCamera = true;
	public static bool SwitchCamera = true;
	public static bool hasFlash= true;
	public static bool onDownload;
	public static bool udt;
	public static GameObject go;
	public static GameObject ARCameraLight;
	public static BoxCollider ARCameraBoxCollider;
	public static bool slow;
	public static double progress;
	public static bool backPause = false;
	public static EditSelectText editselecttext;
	public static EditPutFace editputface;
	public static EditPlayPause editplaypause;
	public static bool putFace;
	public static EditUIGridGenerator editchangelist;
	public static EditMicroRec editmicrorec;
	
	public static bool isRecord;
	public static bool bundle_estatic;
	
	public bool start_window = true;
	public static DefaultTrackableEventHandlerBundleLocal ImageTargetActual;
	private Bundle b;
	
	private CameraDevice.FocusMode mFocusMode;
	private float _doubleTapTimeD = float.MinValue;
	
	public static bool firstparp = true;
	private bool parp = true;
	private System.DateTime start;
	private string versioActual = "2.8";
	private bool mFlashEnabled;
	private bool clickBoto = false;
	public bool loading;
	
	private string customURL = string.Empty;
	public static bool needinternet;
	private Conf c;
	private string s_conf;
	
	public static GameObject static_object;
	public static DefaultTrackableEventHandlerBundleEstatic dt;
	public static UserDefinedTargetEventHandler udteh;
	public static bool wentFullScreen = false;
	
	public static GameObject ARCamera;
	public static GameObject Cam;
	public static MeshRenderer static5;
	public static MeshRenderer texture;
	public static ShaderManager shaderManager;
	public static DragBehaviour mDragBehaviour;
	public static ResizeBehaviour mResizeBehaviour;
	
	public void Start()
	{
		// The splash sprite is chosen before anything else so the loading screen matches the
		// screen shape.
		CheckRatio();
		
		ARCamera = GameObject.Find("ARCamera");
		ViewController.EnableButtonsAR(false);
		
		if (PrefController.tutorial >= 5)
		{
			ViewController.panel_first.SetActive(false);
			start_window = false;
		}

		Cam = GameObject.Find("CameraGyro");
		shaderManager = GameObject.Find("Camera").GetComponent<ShaderManager>();
		MenuShare = ARCamera.GetComponent<MenuShare>();
		static_object = ARCamera.transform.FindChild("static20").gameObject;
		dt = static_object.GetComponent<DefaultTrackableEventHandlerBundleEstatic>();

		udteh = GameObject.Find("UserDefinedTargetBuilder").GetComponent<UserDefinedTargetEventHandler>();

		ARCameraLight = GameObject.Find("Directional light");
		ARCameraBoxCollider = ARCamera.GetComponent<BoxCollider>();
		mDragBehaviour = ARCamera.GetComponent<DragBehaviour>();
		mResizeBehaviour = ARCamera.GetComponent<ResizeBehaviour>();
		static5 = ARCamera.transform.FindChild("static5").gameObject.GetComponent<MeshRenderer>();
		texture = ARCamera.transform.FindChild("texture").gameObject.GetComponent<MeshRenderer>();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Front-camera support is probed by trying to init it. The camera is then stopped and
		// deinitialised so the back camera can be initialised cleanly.
		CameraDevice.Instance.Stop();
		if (!CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT))
		{
			ViewController.vAR_switch.SetActive(false);
			frontalCamera = false;
		}
		CameraDevice.Instance.Stop();
		CameraDevice.Instance.Deinit();
		CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
		
		CameraDevice.Instance.Start();
		// Flash support is probed by switching the torch on. It is switched straight back off
		// below, so the app starts with the torch off.
		if (!CameraDevice.Instance.SetFlashTorchMode(true))
		{
			ViewController.vAR_flash.SetActive(false);
			hasFlash = false;
		}
		CameraDevice.Instance.SetFlashTorchMode(false);
		// Records the running version number on disk each launch.
		System.IO.File.WriteAllText(Application.persistentDataPath + "/versio.txt", versioActual);
		
		// This starts the chain DownloadVersion, then CheckDataSet, then DownloadDataSet or
		// LoadDataSet, then CheckCustomURL.
		StartCoroutine(DownloadVersion());
	}
	
	public void OnApplicationPause(bool pause)
	{
		// On resume the torch is turned on again only if it was recorded as on. The call's result
		// becomes the new recorded state.
		if (!pause)
		{
			if (mFlashEnabled)
			{
				mFlashEnabled = CameraDevice.Instance.SetFlashTorchMode(true);
			}
		}
	}
	
	public void OnInitialized()
	{
		if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
		{
			mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO;
		}
	}
	
	public void Update()
	{
		// Tap-to-focus is ignored while any target is tracked, and when the tap lands on UI other
		// than the AR window.
		if (Input.GetMouseButtonDown(0) && !CheckOnTrack())
		{
			if (UICamera.hoveredObject == null || UICamera.hoveredObject.gameObject.name == "Window - AR")
			{
				StartCoroutine(SingleTapAutoFocus());
				ViewController.vAR_focus.playAutomatically = true;
				ViewController.vAR_focus.Play();
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (ViewController.panel_info.activeInHierarchy)
			{
				ViewController.vInfo_Back.SendMessage("OnClick");
			}
			else if (ViewController.panel_share.activeInHierarchy)
			{
				if (ViewController.vShare_pas_inicial.activeInHierarchy)
				{
					ViewController.vShare_close.SendMessage("OnClick");
				}
			}
			else if (ViewController.panel_share_video.activeInHierarchy)
			{
				ViewController.vShareVideo_close.SendMessage("OnClick");
			}
			else if (ViewController.vAR_panel_tutorial_creator.activeInHierarchy)
			{
				ViewController.vAR_panel_tutorial_close.SendMessage("OnClick");
			}
			else if (ViewController.panel_udt.activeInHierarchy)
			{
				ViewController.vUdt_back.SendMessage("OnClick");
			}
			else if (ViewController.vAR_marc_udt.activeInHierarchy)
			{
				ViewController.vAR_udt_close.SendMessage("OnClick");
			}
			else
			{
				// Quitting needs two back presses within 2 seconds. _doubleTapTimeD starts at
				// float.MinValue, so the first press only arms it.
				if (Time.time < _doubleTapTimeD + 2.0f)
				{
					Application.Quit();
				}
				_doubleTapTimeD = Time.time;
			}
		}
		
		if (backPause)
		{
			// The flag is cleared at once so this resume handling runs a single time per request.
			backPause = false;
			
			if (!ARCamera.GetComponentInChildren<Camera>().enabled)
			{
				Cam.GetComponentInChildren<Camera>().enabled = false;
				ARCamera.GetComponentInChildren<Camera>().enabled = true;
			}
			
			NotOnTrack();
			
			if (ViewController.panel_AR.activeInHierarchy && !ViewController.panel_share.activeInHierarchy && !ViewController.panel_share_video.activeInHierarchy)
			{
				// The object tracker is stopped before scanning restarts and started again
				// afterwards. Both steps run only when the AR panel is showing with no share panel
				// over it.
				TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
			}
			SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;
			SwitchCamera = true;
			if (udt)
			{
				if (ViewController.vAR_panel_tutorial_creator.activeInHierarchy)
				{
					ViewController.vAR_panel_tutorial_close.SendMessage("OnClick");
				}
				UserDefinedTargetEventHandler.mTargetBuildingBehaviour.StartScanning();
			}
			if (ViewController.panel_AR.activeInHierarchy && !ViewController.panel_share.activeInHierarchy && !ViewController.panel_share_video.activeInHierarchy)
			{
				TrackerManager.Instance.GetTracker<ObjectTracker>().Start();
				SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = true;
			}
			
			shaderManager.deleteShader();
		}
	}
	
	/// <summary>
	/// The camera must be deinitialised before being initialised in the new direction. The
	/// background mirroring is set before Start so the first frame is drawn with it.
	/// </summary>
	private void RestartCamera(CameraDevice.CameraDirection newDir, bool mirror)
	{
		CameraDevice.Instance.Stop();
		CameraDevice.Instance.Deinit();
		CameraDevice.Instance.Init(newDir);
		
		var config = VuforiaRenderer.Instance.GetVideoBackgroundConfig();
		
		config.reflection = mirror ?
			VuforiaRenderer.VideoBackgroundReflection.ON :
				VuforiaRenderer.VideoBackgroundReflection.OFF;
		
		VuforiaRenderer.Instance.SetVideoBackgroundConfig(config);
		
		CameraDevice.Instance.Start();
	}
	
	public void CheckCustomURL()
	{
		customURL = CustomUrlSchemeAndroid.GetLaunchedUrl();
		
		// A launch URL takes priority over the first-run panel, the info panel and the share
		// panel. Each is closed before the static content starts.
		if (customURL != string.Empty && customURL != null)
		{
			if (ViewController.panel_first.activeInHierarchy)
			{
				ViewController.panel_first.SetActive(false);
			}
			if (ViewController.panel_info.activeInHierarchy)
			{
				ViewController.vInfo_Back.SendMessage("OnClick");
			}
			if (ViewController.panel_share.activeInHierarchy)
			{
				// The initial share step is activated first so that the close click below closes
				// the share panel.
				if (!ViewController.vShare_pas_inicial.activeInHierarchy)
				{
					ViewController.vShare_pas_inicial.SetActive(true);
				}
				ViewController.vShare_close.SendMessage("OnClick");
			}
			
			start_window = false;
			TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
			customURL = FormatURLZenmeNix.GetURLMetaData(customURL);
			
			dt.enabled = true;
			dt.StartStatic(customURL, false);
			
			// The stored URL is removed so the same link is not opened again.
			PlayerPrefs.DeleteKey("url");
		}
		else
		{
			// Cloud recognition is only enabled when no launch URL is present.
			SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = true;
		}
	}
	
	public void OnGUI()
	{
		if (!start_window)
		{
			if (onDownload && CheckOnTrack())
			{
				if (!DownloadParticle.activeInHierarchy) DownloadParticle.SetActive(true);
				if (!DownloadLabel.gameObject.activeInHierarchy) DownloadLabel.gameObject.SetActive(true);
				
				// progress runs from 0 to 1 and is shown as a whole percent, for example 0.437
				// gives "43".
				DownloadLabel.text = string.Empty + System.Math.Truncate(progress * 100);
			}
			else
			{
				if (DownloadParticle.activeInHierarchy) DownloadParticle.SetActive(false);
				if (DownloadLabel.gameObject.activeInHierarchy) DownloadLabel.gameObject.SetActive(false);
			}
			
			if (!CheckOnTrack() && !udt && !ViewController.panel_share.activeInHierarchy && !ViewController.panel_share_video.activeInHierarchy)
			{
				if (!ViewController.vAR_info.activeInHierarchy)
				{
					ViewController.EnableButtonsAR(true);
				}
				ViewController.vAR_scan.ActivateScanBar(true);
			}
			else
			{
				if (ViewController.vAR_info.activeInHierarchy)
				{
					ViewController.EnableButtonsAR(false);
				}
				ViewController.vAR_scan.ActivateScanBar(false);
			}
		}
	}
	
	private void CheckRatio()
	{
		// The aspect is width over height. A 9:16 portrait screen (0.5625) gets the first sprite,
		// 2:3 (0.667) the second, and wider screens the default.
		if (Camera.main.aspect <= 0.59)
		{
			ViewController.vUpdate_splash.spriteName = "SPLASH_SION_i6";
		}
		else if (Camera.main.aspect <= 0.7)
		{
			ViewController.vUpdate_splash.spriteName = "SPLASH_SION_i4";
		}
		else
		{
			ViewController.vUpdate_splash.spriteName = "SPLASH2";
		}
	}
	
	public IEnumerator activarCamera()
	{
		yield return new WaitForSeconds(0.5f);
		
		start_window = false;
		loading = false;
	}

	IEnumerator SingleTapAutoFocus()
	{
		// The short wait lets other input handling for the same click run before focus is
		// triggered. clickBoto is reset after every tap.
		yield return new WaitForSeconds(0.01f);
		
		if (!clickBoto && CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO))
		{
			mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
		}
		clickBoto = false;
	}
	
	IEnumerator WaitHalfSecond()
	{
		yield return new WaitForSeconds(0.5f);
		Parpadeig();
	}
	
	public void Parpadeig()
	{
		// While slow is set, this reschedules itself every half second and flips parp each time.
		// When slow clears, the blink state resets to on.
		if (slow)
		{
			parp = !parp;
			StartCoroutine("WaitHalfSecond");
		}
		else
		{
			firstparp = true;
			parp = true;
		}
	}
	
	IEnumerator DownloadVersion()
	{
		WWW wwwIP = new WWW("https://content-host.example/sion/getSionIP.php");
		yield return wwwIP;
		if (wwwIP.error != null)
		{
			// If the lookup fails, a fixed fallback host is used so the later requests still have
			// an address.
			ViewController.ip = "203.0.113.41";
			Debug.Log("Error");
		}
		else
		{
			ViewController.ip = wwwIP.text;
		}
		
		WWW wwwVersio = new WWW("https://"+ViewController.ip+"/ZenmeNix/getSionInfo.php?type=android_new");
		yield return wwwVersio;
		// Any difference from the server's version text shows the update prompt, but only if the
		// request succeeded.
		if (string.Compare(wwwVersio.text, versioActual) != 0 && wwwVersio.error == null)
		{
			ViewController.vAR_update.SetActive(true);
		}
		
		StartCoroutine(CheckDataSet());
	}
	
	IEnumerator CheckDataSet()
	{
		if (CheckConnected.isConnected())
		{
			ViewController.vUpdate_label.text = "Checking updates";
			
			WWW wwwVersio = new WWW("https://"+ViewController.ip+"/ZenmeNix/getSionInfo.php?type=cloud");
			yield return wwwVersio;
			if (wwwVersio.error == null)
			{
				// The first line of cbd.txt holds the cloud dataset version last downloaded. A
				// missing file forces a download.
				if (System.IO.File.Exists(Application.persistentDataPath + "/cbd.txt"))
				{
					FileInfo theSourceFile = new FileInfo(Application.persistentDataPath + "/cbd.txt");
					StreamReader reader = theSourceFile.OpenText();
					string cloud_version = reader.ReadLine();
       				if (reader != null)
					{
						reader.Close();
					}
					
					if (string.Compare(wwwVersio.text, cloud_version) != 0 && wwwVersio.error == null)
					{
						StartCoroutine(DownloadDataSet(wwwVersio.text));
					}
					else
					{
						ViewController.vUpdate_percent.text = "100";
						StartCoroutine(LoadDataSet());
					}
				}
				else
				{
					StartCoroutine(DownloadDataSet(wwwVersio.text));
				}
			}
			else
			{
				// Without a connection or a version reply, the dataset already on disk is loaded,
				// and needinternet is set.
				needinternet = true;
				StartCoroutine(LoadDataSet());
			}
		}
		else
		{
			needinternet = true;
			StartCoroutine(LoadDataSet());
		}
	}
	
	IEnumerator DownloadDataSet(string v)
	{
		ViewController.vUpdate_label.text = "Updating content";
		
		WWW wwwDat = new WWW("https://"+ViewController.ip+"/ZenmeNix/files/sion_targets2_46.dat");
		WWW wwwXML = new WWW("https://"+ViewController.ip+"/ZenmeNix/files/sion_targets2_46.xml");
		
		// Both files download in parallel. The shown percent follows only the .dat download.
		while(!wwwXML.isDone || !wwwDat.isDone)
		{
			ViewController.vUpdate_percent.text = "" + System.Math.Truncate(wwwDat.progress * 100);
			yield return null;
		}
		
		ViewController.vUpdate_percent.text = "100";
		
		yield return wwwDat;
		yield return wwwXML;
		
		// Files are written only if both downloads succeeded. cbd.txt is written last, so the
		// version is recorded only after both files are saved. LoadDataSet runs either way.
		if (wwwDat.error == null && wwwXML.error == null)
		{
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/sion_targets2.dat", wwwDat.bytes);
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/sion_targets2.xml", wwwXML.bytes);
			
			System.IO.File.WriteAllText(Application.persistentDataPath + "/cbd.txt", v);
		}
		
		StartCoroutine(LoadDataSet());
	}
	
	IEnumerator LoadDataSet()
	{
		ViewController.vUpdate_percent.text = "100";
		ViewController.vUpdate_label.text = "Loading new content";
		yield return new WaitForSeconds(0.1f);
		
		if (TrackerManager.Instance.GetTracker<ObjectTracker>() == null)
		{
			TrackerManager.Instance.GetTracker<ObjectTracker>();
		}
		
		ObjectTracker imageTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		
		DataSet dataSet = imageTracker.CreateDataSet();
		if (!dataSet.Load(Application.persistentDataPath + "/sion_targets2.xml", VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
		{
			ViewController.CloseUpdating();
			yield return null;
		}
		
		StateManager stateManager = TrackerManager.Instance.GetStateManager();
		
		// Every trackable without a handler gets a local bundle handler. Its object and bundle
		// name are set to the trackable's name.
		foreach(TrackableBehaviour tb in stateManager.GetTrackableBehaviours())
		{
			GameObject go = tb.gameObject;
			if (!go.GetComponent<DefaultTrackableEventHandlerBundleLocal>() && !go.GetComponent<DefaultTrackableEventHandlerDivises>())
			{
				DefaultTrackableEventHandlerBundleLocal dtl = go.AddComponent<DefaultTrackableEventHandlerBundleLocal>();
				go.name = tb.Trackable.Name;
				dtl.BundleName = tb.Trackable.Name;
			}
		}
		
		imageTracker.ActivateDataSet(dataSet);
		
		ViewController.CloseUpdating();
		// QR reading and launch-URL handling start only once the dataset is active.
		this.GetComponent<QRreader>().enabled = true;
		CheckCustomURL();
	}
	
	private bool CheckOnTrack()
	{
		// True while any of the three handler kinds reports a tracked target.
		return DefaultTrackableEventHandlerBundle.onTrack || DefaultTrackableEventHandlerBundleLocal.onTrack || DefaultTrackableEventHandlerBundleEstatic.onTrack;
	}
	
	private void NotOnTrack()
	{
		DefaultTrackableEventHandlerBundle.onTrack = false;
		DefaultTrackableEventHandlerBundleLocal.onTrack = false;
		DefaultTrackableEventHandlerBundleEstatic.onTrack = false;
	}
	
	public static void CheckEdit()
	{
		// go must be set before this is called, since every lookup goes through it.
		editputface = go.GetComponent<EditPutFace>();
		editplaypause = go.GetComponent<EditPlayPause>();
		editselecttext = go.GetComponent<EditSelectText>();
		editchangelist = go.GetComponent<EditUIGridGenerator>();
		editmicrorec = go.GetComponentInChildren<EditMicroRec>();
		if (editchangelist != null)
		{
			ViewController.vAR_edit_change_list.GetComponent<ChangeListAddElement>().GenerateList(editchangelist);
		}
		if (go.GetComponentInChildren<ColliderMoreInfo>() != null)
		{
			ViewController.vAR_tap_info.GetComponent<Animation>().Play();
		}
	}
}
