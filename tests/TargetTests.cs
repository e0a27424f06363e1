using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;
using S = Vuforia.TrackableBehaviour.Status;

public class TargetTests : Fixture
{
    static GameObject Go => MenuAplicacio.go;
    static CloudRecoBehaviour Cloud => SimpleCloudRecoEventHandler.mCloudRecoBehaviour;
    /// <summary>
    /// The scan bar is the first child of vAR_scan.
    /// </summary>
    static bool Bar => ViewController.vAR_scan.transform.GetChild(0).gameObject.activeSelf;
    static ImageTargetBehaviour Target(string name) => GameObject.Find(name).GetComponent<ImageTargetBehaviour>();
    /// <summary>
    /// Waits up to 100 frames for the shown content to be a clone of the named prefab.
    /// </summary>
    static bool Shows(string name) => Host.RunUntil(() => Go != null && Go.name == name + "(Clone)", 100);
    static bool Playing(GameObject go) => go.GetComponent<AudioSource>().isPlaying;
    /// <summary>
    /// The android bundle is served next to the metadata as name.sion, and bundleurl always names
    /// gremlin.png. extra is raw JSON placed inside the object.
    /// </summary>
    void Meta(string dir, string name, string version, string extra = "") => Serve($"/s/{dir}/{name}.txt?dl=1",
        $"{{\"name\":\"{name}\",\"android\":\"h/s/{dir}/{name}.sion\",\"bundleurl\":\"h/s/k3x9/gremlin.png\",\"version\":\"{version}\"{extra}}}");
    /// <summary>
    /// Only the path and query map onto the server folder; the host "h" is dropped.
    /// </summary>
    static string Url(string dir, string name) => $"http://h/s/{dir}/{name}.txt?dl=1";

    [Fact]
    public void CloudReco_FoundTargetIsHandedToTemplateAndTracked_ScanBarFollowsScanning()
    {
        StartApp();
        Host.Frame();
        Assert.True(Cloud.CloudRecoEnabled && Bar);
        // A find turns both cloud recognition and the scan bar off until the target is lost.
        Assert.True(Cloud.ReportFound("k3x9_gremlin"));
        Assert.False(Cloud.CloudRecoEnabled || Bar);
        Host.Frame();
        // A copy of the found target, named after it, is registered with the state manager on the
        // next frame.
        var copy = Target("k3x9_gremlin");
        Assert.Contains(copy, TrackerManager.Instance.GetStateManager().GetTrackableBehaviours());
        Assert.Equal("k3x9_gremlin", copy.GetComponent<DefaultTrackableEventHandlerBundleLocal>().BundleName);
        copy.SetStatus(S.TRACKED);
        Assert.True(Shows("Gremlin"));
        Assert.Same(copy.transform, Go.transform.parent);
        copy.SetStatus(S.NOT_FOUND);
        Assert.True(Cloud.CloudRecoEnabled && Bar);
        // Reporting another target removes the previous copy.
        Cloud.ReportFound("k3x9_other");
        Assert.DoesNotContain(copy, TrackerManager.Instance.GetStateManager().GetTrackableBehaviours());
    }

    [Fact]
    public void CloudReco_InitAndUpdateErrorsAreLogged()
    {
        StartApp();
        var log = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(log);
        try
        {
            Cloud.ReportInitError(TargetFinder.InitState.INIT_ERROR_NO_NETWORK_CONNECTION);
            Cloud.ReportUpdateError(TargetFinder.UpdateState.UPDATE_ERROR_AUTHORIZATION_FAILED);
        }
        finally { Console.SetOut(was); }
        Assert.Equal(new[] { "Cloud Reco initialization error: INIT_ERROR_NO_NETWORK_CONNECTION",
            "Network Unavailable Please check your internet connection and try again.",
            "Cloud Reco update error: UPDATE_ERROR_AUTHORIZATION_FAILED",
            "Authorization Error The cloud recognition service access keys are incorrect or have expired." },
            log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void BundleLocal_FoundShowsAndCaches_LostRemoves_RefindUsesCache_TancarCloses()
    {
        StartApp();
        Host.Frame();
        Meta("p7q2", "poster", "3");
        Serve("/s/p7q2/poster.sion", "Poster\nAudioSource");
        var t = Target("p7q2_poster");
        t.SetStatus(S.TRACKED);
        Assert.True(Shows("Poster"));
        Assert.Same(t.transform, Go.transform.parent);
        Assert.True(Playing(Ar));
        // Showing caches the image, the bundle and the metadata in the data folder.
        Assert.Equal(new[] { "poster.png", "poster.sion", "poster.txt" }, Directory.GetFiles(data, "poster.*").Select(Path.GetFileName).OrderBy(f => f));
        t.SetStatus(S.NOT_FOUND);
        Host.Frame();
        Assert.True(Go == null && Cloud.CloudRecoEnabled);
        // With the bundle gone from the server, the refind must come from the cache without
        // errors.
        File.Delete(server + "/s/p7q2/poster.sion");
        t.SetStatus(S.TRACKED);
        Assert.True(Shows("Poster"));
        Assert.Empty(Host.Errors);
        t.GetComponent<DefaultTrackableEventHandlerBundleLocal>().Tancar();
        Host.Frame();
        Assert.True(Go == null && Cloud.CloudRecoEnabled);
    }

    [Fact]
    public void BundleLocal_ErrorsLoggedLossAbandonsLoad_OfflineUsesCache_NewVersionDownloads()
    {
        StartApp();
        Host.Frame();
        var t = Target("p7q2_poster");
        // Find tracks the target for 5 frames and then loses it.
        void Lose() { t.SetStatus(S.NOT_FOUND); Host.Frame(); }
        void Find() { t.SetStatus(S.TRACKED); Host.Run(5); Lose(); }
        Find();
        Assert.Contains("No connection and no cached content for poster", Host.Errors);
        Meta("p7q2", "poster", "3");
        // Metadata alone, with no bundle served, makes the download fail.
        Find();
        Assert.Contains(Host.Errors, e => e.StartsWith("WWW download had an error"));
        Serve("/s/p7q2/poster.sion", "Poster");
        // Losing the target on the next frame abandons the load, so nothing is shown 5 frames
        // later.
        t.SetStatus(S.TRACKED);
        Lose();
        Host.Run(5);
        Assert.True(Go == null);
        t.SetStatus(S.TRACKED);
        Assert.True(Shows("Poster"));
        Lose();
        // With the metadata gone from the server, the cached bundle is used.
        File.Delete(server + "/s/p7q2/poster.txt?dl=1");
        t.SetStatus(S.TRACKED);
        Assert.True(Shows("Poster"));
        Lose();
        // A higher version on the server downloads the new bundle in place of the cached one.
        Meta("p7q2", "poster", "4");
        Serve("/s/p7q2/poster.sion", "Poster2");
        t.SetStatus(S.TRACKED);
        Assert.True(Shows("Poster2"));
    }

    [Fact]
    public void Static_StartStaticShowsAtStatic20_ResizeHint_RotateModel_Retorn_Tancar()
    {
        StartApp();
        Transform s20 = Ar.transform.Find("static20");
        // Static content must appear at static20's position.
        s20.position = new Vector3(1, 2, 3);
        var dt = MenuAplicacio.dt;
        dt.StartStatic(Url("x", "missing"), false); // no metadata and nothing cached: nothing shown, no error
        Host.Run(3);
        Assert.Empty(Host.Errors);
        Meta("x", "broken", "1");
        dt.StartStatic(Url("x", "broken"), false); // bundle download fails: nothing cached
        Host.Run(3);
        Assert.Empty(Directory.GetFiles(data, "broken.*"));
        Assert.Contains(Host.Errors, e => e.Contains("WWW download had an error"));
        dt.StartStatic(Url("k3x9", "gremlin"), false);
        Assert.True(Shows("Gremlin"));
        Assert.Equal(s20.position, Go.transform.position);
        Assert.True(File.Exists(data + "/gremlin.sion") && DefaultTrackableEventHandlerBundleEstatic.isStatic());
        Assert.False(Cloud.CloudRecoEnabled);
        Meta("b", "bee", "1", ",\"resize\":\"1\"");
        Serve("/s/b/bee.sion", "Bee");
        dt.StartStatic(Url("b", "bee"), true);
        Assert.True(Shows("Bee"));
        string Dits() => Host.Drawn.FirstOrDefault(l => l.StartsWith("DrawTexture dits"))?.Split(' ')[1];
        // The resize hint draws dits1 and then dits2, each within 60 frames.
        Assert.True(Host.RunUntil(() => Dits() == "dits1", 60) && Host.RunUntil(() => Dits() == "dits2", 60));
        Assert.True(ViewController.vAR_retorn.activeSelf && MenuAplicacio.mResizeBehaviour.enabled);
        // rotateModel(true) turns the model to 180° about y, and rotateModel(false) turns it back
        // to 0°.
        dt.rotateModel(true);
        Assert.Equal(180, Math.Round(Go.transform.eulerAngles.y));
        dt.rotateModel(false);
        Assert.Equal(0, Math.Round(Go.transform.eulerAngles.y));
        // Retorn brings back Gremlin, the item shown before Bee.
        dt.Retorn();
        Assert.True(Shows("Gremlin"));
        dt.Tancar();
        Host.Frame();
        Assert.True(Go == null && Cloud.CloudRecoEnabled);
        Assert.False(DefaultTrackableEventHandlerBundleEstatic.isStatic());
    }

    [Fact]
    public void Static_LoadStaticItemFromCache_GyroFollowsCamera_SphereNeedsGyro()
    {
        StartApp();
        var dt = MenuAplicacio.dt;
        // The item exists only in the data folder. Loading it shows it from there and swaps
        // panel_info for panel_AR.
        File.WriteAllText(data + "/item.sion", "Item");
        ViewController.panel_info.SetActive(true);
        dt.StartCoroutine(dt.LoadStaticItem("item", new BundleEstatic()));
        Assert.True(Shows("Item"));
        Assert.True(!ViewController.panel_info.activeSelf && ViewController.panel_AR.activeSelf);
        dt.Tancar();
        Meta("sp", "sphere", "1", ",\"sphere\":\"1\"");
        Serve("/s/sp/sphere.sion", "Sphere");
        // With no gyro, a sphere item shows the bundle served at this fixed path instead.
        Serve("/s/YOUR_FILE_ID/android_cantopen.unity3d?dl=1&token_hash=YOUR_TOKEN_HASH", "CantOpen");
        dt.StartStatic(Url("sp", "sphere"), false);
        Assert.True(Shows("CantOpen"));
        dt.Tancar();
        // The gyro is on with a 90° yaw, and the gyro item follows it within 3 frames.
        Host.Gyro(true, Quaternion.Euler(0, 90, 0));
        Meta("g", "gyro", "1", ",\"gyro\":\"1\"");
        Serve("/s/g/gyro.sion", "Gyro");
        dt.StartStatic(Url("g", "gyro"), false);
        Assert.True(Shows("Gyro"));
        Host.Run(3);
        Assert.Equal(90, Math.Round(Go.transform.eulerAngles.y));
        dt.Tancar();
        // A sphere is placed at CameraGyro's position and seen through Cam, with the AR camera off
        // until Tancar.
        GameObject.Find("CameraGyro").transform.position = new Vector3(0, 5, 0);
        Meta("sp", "sphere2", "1", ",\"sphere\":\"1\"");
        Serve("/s/sp/sphere2.sion", "Sphere");
        dt.StartStatic(Url("sp", "sphere2"), false);
        Assert.True(Shows("Sphere"));
        Assert.Equal(new Vector3(0, 5, 0), Go.transform.position);
        Assert.True(MenuAplicacio.Cam.GetComponent<Camera>().enabled && !Ar.GetComponent<Camera>().enabled);
        dt.Tancar();
        Assert.True(!MenuAplicacio.Cam.GetComponent<Camera>().enabled && Ar.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void Bundle_FoundMakesGoShowsAndPlays_LostHidesAndStops()
    {
        // When the target is tracked, the handler sets a clip named glup on this ARCamera audio
        // source and plays it.
        With("ARCamera", typeof(AudioSource));
        GameObject t = With("T", typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandlerBundle));
        GameObject c = With("C", typeof(MeshRenderer), typeof(BoxCollider), typeof(AudioSource));
        c.transform.parent = t.transform;
        c.GetComponent<AudioSource>().clip = new AudioClip();
        Host.Frame();
        // Child renderers and colliders start off and then follow tracking.
        Assert.False(c.GetComponent<MeshRenderer>().enabled || c.GetComponent<BoxCollider>().enabled);
        t.GetComponent<ImageTargetBehaviour>().SetStatus(S.TRACKED);
        Assert.True(Go != null && c.GetComponent<MeshRenderer>().enabled && c.GetComponent<BoxCollider>().enabled && Playing(c));
        Assert.Equal("glup", GameObject.Find("ARCamera").GetComponent<AudioSource>().clip.name);
        Assert.True(Playing(GameObject.Find("ARCamera")));
        t.GetComponent<ImageTargetBehaviour>().SetStatus(S.NOT_FOUND);
        Host.Frame();
        Assert.False(Go != null || c.GetComponent<MeshRenderer>().enabled || c.GetComponent<BoxCollider>().enabled || Playing(c));
    }

    [Fact]
    public void Divises_ThreeRatesTimesQuantitatOnRisingNote_NonNumericRateStopsTheRest()
    {
        With("ARCamera", typeof(AudioSource), typeof(BoxCollider));
        GameObject t = With("Note", typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandlerDivises));
        t.GetComponent<DefaultTrackableEventHandlerDivises>().quantitat = 20;
        // The served path carries the query, so each currency has its own file.
        void Rate(string c, string r) => Serve($"/d/quotes.csv?f=sl1d1&s=EUR{c}=X", $"\"EUR{c}=X\",{r},\"1/1/2024\"");
        // Each rate is multiplied by quantitat 20: 1.08 gives 21.60, 0.85 gives 17.00 and 160
        // gives 3200.00.
        Rate("USD", "1.08"); Rate("GBP", "0.85"); Rate("JPY", "160");
        Host.Frame();
        var it = t.GetComponent<ImageTargetBehaviour>();
        it.SetStatus(S.TRACKED);
        Host.Run(4);
        string[] Labels() => Host.Drawn.Where(l => l.StartsWith("Label")).Select(l => l.Substring(l.IndexOf(')') + 2)).ToArray();
        float Y() => float.Parse(Host.Drawn.First(l => l.StartsWith("Label")).Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal(new[] { "21.60 \nDOLLAR(S)", "17.00 \nLIBRA(S)", "3200.00 \nYEN(S)" }, Labels());
        float y = Y();
        // Labels rise with real time, so 30 ms later their y is smaller.
        System.Threading.Thread.Sleep(30);
        Host.Frame();
        Assert.True(Y() < y);
        it.SetStatus(S.NOT_FOUND);
        Host.Frame();
        Assert.Empty(Labels());
        // A non-numeric GBP rate shows "-" and stops the rates after it. JPY shows "-" even though
        // its file is served.
        Rate("GBP", "N/A");
        it.SetStatus(S.TRACKED);
        Host.Run(4);
        Assert.Equal(new[] { "21.60 \nDOLLAR(S)", "- \nLIBRA(S)", "- \nYEN(S)" }, Labels());
    }

    [Fact]
    public void WithAudio_FoundShowsAndPlays_LostPausesAndHides()
    {
        GameObject t = With("T", typeof(ImageTargetBehaviour), typeof(TrackableEventHandlerWithAudio));
        GameObject c = With("C", typeof(MeshRenderer), typeof(Terrain), typeof(AudioSource));
        c.transform.parent = t.transform;
        c.GetComponent<AudioSource>().clip = new AudioClip();
        Host.Frame();
        Assert.False(c.GetComponent<MeshRenderer>().enabled || c.GetComponent<Terrain>().enabled);
        t.GetComponent<ImageTargetBehaviour>().SetStatus(S.TRACKED);
        Assert.True(c.GetComponent<MeshRenderer>().enabled && c.GetComponent<Terrain>().enabled && Playing(c));
        t.GetComponent<ImageTargetBehaviour>().SetStatus(S.NOT_FOUND);
        // On loss, the child audio stops and renderers and terrain hide without a frame in
        // between.
        Assert.False(c.GetComponent<MeshRenderer>().enabled || c.GetComponent<Terrain>().enabled || Playing(c));
    }

    [Fact]
    public void TrackerEventHandler_RegistersWithVuforiaBehaviour()
    {
        GameObject ar = With("ARCamera", typeof(VuforiaBehaviour), typeof(TrackerEventHandler));
        Host.Frame();
        // The handlers are held only in VuforiaBehaviour's private "handlers" list, which is read
        // here by reflection.
        var handlers = (System.Collections.IList)typeof(VuforiaBehaviour).GetField("handlers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ar.GetComponent<VuforiaBehaviour>());
        Assert.Contains(ar.GetComponent<TrackerEventHandler>(), handlers.Cast<object>());
    }
}
