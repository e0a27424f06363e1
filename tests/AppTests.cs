using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;
using V = ViewController;

/// <summary>
/// Each test drives the app through Host and checks the views held on ViewController, imported as
/// V.
/// </summary>
public class AppTests : Fixture
{
    string Read(string f) => File.ReadAllText(Path.Combine(data, f));
    void Cache(string version)
    {
        // cbd.txt holds the dataset version the app last stored; the XML is a cached dataset with
        // one target, "cached".
        File.WriteAllText(data + "/cbd.txt", version);
        File.WriteAllText(data + "/sion_targets2.xml", "<QCARConfig><ImageTarget name=\"cached\"/></QCARConfig>");
    }
    /// <summary>
    /// The bundle name of each registered target's handler, in registration order; null where a
    /// target has no such handler.
    /// </summary>
    static string[] Targets() => TrackerManager.Instance.GetStateManager().GetTrackableBehaviours()
        .Select(t => t.GetComponent<DefaultTrackableEventHandlerBundleLocal>()?.BundleName).ToArray();
    static bool Reco => SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled;
    class OpensInfo : MonoBehaviour { void Start() => V.panel_info.SetActive(true); }
    /// <summary>
    /// Press, hold for three Host.Run steps, release, then one more frame so the release is
    /// handled.
    /// </summary>
    static void Tap() { Host.Mouse(Vector3.one, true); Host.Run(3); Host.Mouse(Vector3.one, false); Host.Frame(); }

    [Fact]
    public void StartUp_UpdatesStaleDatasetAndGivesEveryTargetAHandler()
    {
        // Version 40 is older than the served 46, so the app must download sion_targets2_46.dat
        // and store 46.
        File.WriteAllText(data + "/cbd.txt", "40");
        StartApp();
        Assert.True(Ar.GetComponent<QRreader>().enabled);
        Assert.Equal("2.8", Read("versio.txt"));
        Assert.True(V.vAR_update.activeSelf);
        Assert.Equal("46", Read("cbd.txt"));
        Assert.Equal(Read("sion_targets2.dat"), File.ReadAllText(server + "/ZenmeNix/files/sion_targets2_46.dat"));
        Assert.Equal(new[] { "p7q2_poster", "w4n8_mural" }, Targets());
        Assert.Equal("100", V.vUpdate_percent.text);
        Assert.False(V.vUpdate_label.gameObject.activeSelf || V.vUpdate_splash.gameObject.activeSelf);
        Assert.True(Reco);
        Host.Frame();
        Assert.True(V.vAR_switch.activeSelf && V.vAR_flash.activeSelf);
        Assert.True(CameraDevice.Instance.started && CameraDevice.Instance.direction == CameraDevice.CameraDirection.CAMERA_BACK);
        Assert.False(CameraDevice.Instance.torch);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void StartUp_OfflineLoadsCachedDataset(bool unreachable)
    {
        Cache("40");
        // With true the device reports no network while the server runs; with false the network
        // looks up but nothing answers. Both must fall back to the cache.
        if (unreachable) Application.internetReachability = NetworkReachability.NotReachable;
        StartApp(withServer: unreachable);
        Assert.True(Ar.GetComponent<QRreader>().enabled);
        Assert.Equal(new[] { "cached" }, Targets());
        Assert.Equal("40", Read("cbd.txt"));
        Assert.True(MenuAplicacio.needinternet);
    }

    [Fact]
    public void StartUp_FailedDatasetDownloadKeepsTheCachedDatasetAndVersion()
    {
        Cache("40");
        // Only the version query answers: the app sees 46 but cannot fetch that dataset. cbd.txt
        // must stay 40, or the next start would take the cache as current and never download.
        Serve("/ZenmeNix/getSionInfo.php?type=cloud", "46");
        StartApp(withServer: false);
        Assert.Equal(new[] { "cached" }, Targets());
        Assert.Equal("40", Read("cbd.txt"));
    }

    [Fact]
    public void StartUp_UnchangedVersionLoadsCacheWithoutDownload()
    {
        Cache("46");
        StartApp();
        Assert.Equal(new[] { "cached" }, Targets());
        // No .dat file shows nothing was downloaded.
        Assert.False(File.Exists(data + "/sion_targets2.dat"));
        Assert.False(MenuAplicacio.needinternet);
    }

    [Fact]
    public void StartUp_NoFrontCameraOrFlashHidesTheirButtons()
    {
        CameraDevice.Instance.hasFrontCamera = CameraDevice.Instance.hasFlash = false;
        StartApp();
        Host.Frame();
        Assert.True(V.vAR_info.activeSelf);
        Assert.False(V.vAR_switch.activeSelf || V.vAR_flash.activeSelf);
    }

    [Fact]
    public void BackKey_ClosesOpenPanelThenQuitsOnSecondPressWithin2s()
    {
        StartApp();
        V.panel_share.SetActive(true);
        V.vShare_pas_inicial.SetActive(false);
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.True(V.panel_share.activeSelf);
        V.panel_info.SetActive(true);
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.False(V.panel_info.activeSelf || V.panel_share.activeSelf);
        Assert.False(Host.Quit);
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.False(Host.Quit);
        // Must outlast the 2 s window opened by the previous press, so the next press starts a new
        // window and only the one after it quits.
        Host.Run(110);
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.False(Host.Quit);
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.True(Host.Quit);
    }

    [Fact]
    public void TapToFocus_AutofocusesOnlyOffTargetAndOffUi()
    {
        StartApp();
        // Hovering a UI element must keep the tap from focusing.
        UICamera.hoveredObject = V.vAR_foto;
        Tap();
        UICamera.hoveredObject = null;
        Assert.NotEqual(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.focusMode);
        // On a target the tap neither focuses nor plays the focus animation.
        DefaultTrackableEventHandlerBundleLocal.onTrack = true;
        Tap();
        Assert.NotEqual(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.focusMode);
        Assert.False(V.vAR_focus.isPlaying);
        DefaultTrackableEventHandlerBundleLocal.onTrack = false;
        // Still held, never released: focus fires on the press itself.
        Host.Mouse(Vector3.one, true); Host.Run(2);
        Assert.True(V.vAR_focus.isPlaying);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.focusMode);
    }

    [Fact]
    public void Resume_RestoresCamerasTrackerCloudRecoAndRemovesEffect()
    {
        StartApp();
        Ar.GetComponent<Camera>().enabled = false;
        MenuAplicacio.Cam.GetComponent<Camera>().enabled = true;
        TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
        SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled = false;
        MenuAplicacio.go = With("content");
        V.vAR_close.SetActive(true);
        // Added so the resume path can be seen removing it.
        Ar.GetComponent<AddCameraShaderTimed>().AddShader();
        Host.Pause(true);
        Host.Pause(false);
        Host.Frame();
        Assert.True(Ar.GetComponent<Camera>().enabled);
        Assert.False(MenuAplicacio.Cam.GetComponent<Camera>().enabled);
        Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
        Assert.True(Reco);
        Assert.Null(MenuAplicacio.shaderManager.shader);
        Assert.False(V.vAR_close.activeSelf);
        Assert.True(MenuAplicacio.go == null);
    }

    [Fact]
    public void Link_AtLaunchOpensStaticContentDeletesKeyAndAPhotoClosesIt()
    {
        PlayerPrefs.SetString("url", "arlink://k3x9=hash"); // 9 chars dropped
        // OpensInfo opens panel_info at Start; the link flow must close it again.
        With("opener", typeof(OpensInfo));
        Serve("/s/k3x9.txt?token_hash=hash&dl=1", "{\"name\":\"gremlin\",\"android\":\"h/s/k3x9/gremlin.sion\",\"bundleurl\":\"h/s/k3x9/gremlin.png\",\"version\":\"3\",\"record\":\"0\"}");
        StartApp();
        Host.RunUntil(() => MenuAplicacio.go != null, 100);
        Assert.Equal("Gremlin(Clone)", MenuAplicacio.go?.name);
        Assert.True(File.Exists(data + "/gremlin.sion"));
        Assert.True(V.vAR_close.activeSelf);
        Assert.False(PlayerPrefs.HasKey("url") || V.panel_info.activeSelf);
        Assert.False(Reco);
        // a photo of it closes it too, though no target was ever found
        MenuShare share = Ar.GetComponent<MenuShare>();
        share.StartCoroutine(share.TakeScreenshot());
        Host.Frame();
        Assert.True(V.panel_share.activeSelf && File.Exists(data + "/zenmenix.png"));
        Assert.True(MenuAplicacio.go == null);
        Assert.False(V.vAR_close.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArOverlay_ShowsDownloadPercentWhileTrackedElseArButtonsAndScanBar()
    {
        StartApp();
        Host.Frame();
        var menu = Ar.GetComponent<MenuAplicacio>();
        GameObject bar = V.vAR_scan.transform.GetChild(0).gameObject;
        Assert.True(V.vAR_info.activeSelf && bar.activeSelf);
        Assert.False(menu.DownloadParticle.activeSelf);
        DefaultTrackableEventHandlerBundleLocal.onTrack = MenuAplicacio.onDownload = true;
        // 0.427 shows as "42", not "43": the percent is cut, not rounded.
        MenuAplicacio.progress = 0.427;
        Host.Frame();
        Assert.True(menu.DownloadParticle.activeSelf && menu.DownloadLabel.gameObject.activeSelf);
        Assert.Equal("42", menu.DownloadLabel.text);
        Assert.False(V.vAR_info.activeSelf || bar.activeSelf);
        MenuAplicacio.onDownload = false;
        Host.Frame();
        Assert.False(menu.DownloadParticle.activeSelf || menu.DownloadLabel.gameObject.activeSelf);
    }

    [Fact]
    public void EditControls_ShowContentButtonsChangeListAndTapHint()
    {
        StartApp();
        Host.Frame();
        Assert.False(V.vAR_edit_put_face.activeSelf || V.vAR_foto.activeSelf);
        var go = MenuAplicacio.go = With("content", typeof(EditPutFace), typeof(EditUIGridGenerator));
        // Child order red, blue, info is the order the change list must show.
        foreach (var n in new[] { "red", "blue" }) With(n).transform.parent = go.transform;
        With("info", typeof(ColliderMoreInfo)).transform.parent = go.transform;
        DefaultTrackableEventHandlerBundleLocal.onTrack = MenuAplicacio.isRecord = true;
        MenuAplicacio.CheckEdit();
        Host.Frame();
        Assert.True(V.vAR_edit_put_face.activeSelf && V.vAR_edit_change_list.activeSelf && V.vAR_foto.activeSelf && V.vAR_video.activeSelf);
        Assert.False(V.vAR_edit_play_pause.activeSelf || V.vAR_edit_select_text.activeSelf || V.vAR_gota.activeSelf);
        Assert.Equal(new[] { "red", "blue", "info" }, V.vAR_edit_change_list.GetComponentsInChildren<UILabel>().Select(l => l.text));
        Assert.True(V.vAR_tap_info.GetComponent<Animation>().isPlaying);
        MenuAplicacio.putFace = true;
        Host.Frame();
        Assert.False(V.vAR_edit_put_face.activeSelf || V.vAR_video.activeSelf || V.vAR_foto.GetComponentInChildren<UISprite>().enabled);
        MenuAplicacio.putFace = false;
        Host.Frame();
        Assert.True(V.vAR_foto.GetComponentInChildren<UISprite>().enabled && V.vAR_foto.GetComponentInChildren<UILabel>().enabled);
        MenuAplicacio.putFace = true;
        DefaultTrackableEventHandlerBundleLocal.onTrack = false;
        Host.Frame();
        Assert.True(V.vAR_gota.activeSelf && !V.vAR_foto.activeSelf && !V.vAR_edit_put_face.activeSelf);
        // tracked again in face-placing mode: the hidden photo button stays hidden, with no error
        DefaultTrackableEventHandlerBundleLocal.onTrack = true;
        Host.Frame();
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OpenAR_ClosesSharePanelUnlessStaticBundle()
    {
        StartApp();
        V.EnableAR(false);
        V.panel_share.SetActive(true);
        // A static bundle keeps the share panel open when it is closed.
        MenuAplicacio.bundle_estatic = true;
        V.vShare_close.SendMessage("OnClick");
        Assert.True(V.panel_share.activeSelf);
        MenuAplicacio.bundle_estatic = false;
        V.vShare_close.SendMessage("OnClick");
        Assert.True(V.panel_AR.activeSelf);
        Assert.False(V.panel_share.activeSelf);
    }
}
