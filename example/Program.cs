// The start: plays the engine's part for the app's scene and prints what happens, with the server's answers read from content/.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;

public static class Program
{
    public static int Main()
    {
        Environment.SetEnvironmentVariable("WWW_BASE", "file://" + Path.Combine(AppContext.BaseDirectory, "content"));
        string data = Path.Combine(Path.GetTempPath(), "app-example");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        PlayerPrefs.SetInt("tutorial", 5);
        Scene.Build();

        GameObject ar = GameObject.Find("ARCamera");
        Host.RunUntil(() => ar.GetComponent<QRreader>().enabled);
        Console.WriteLine("version check: the server's newest is " + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "content/ZenmeNix/getSionInfo.php?type=android_new"))
            + ", this is " + File.ReadAllText(Path.Combine(data, "versio.txt")) + ": update button shown " + ViewController.vAR_update.activeSelf);
        Console.WriteLine("dataset downloaded: version " + File.ReadAllText(Path.Combine(data, "cbd.txt")) + ", sion_targets2.xml "
            + new FileInfo(Path.Combine(data, "sion_targets2.xml")).Length + " bytes, sion_targets2.dat " + new FileInfo(Path.Combine(data, "sion_targets2.dat")).Length + " bytes");
        Console.WriteLine("dataset loaded into the tracker; targets with a DefaultTrackableEventHandlerBundleLocal: " + string.Join(", ",
            TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Where(t => t.GetComponent<DefaultTrackableEventHandlerBundleLocal>()).Select(t => t.name)));
        Console.WriteLine("updating screen closed " + !ViewController.vUpdate_label.gameObject.activeSelf + ", cloud recognition on " + SimpleCloudRecoEventHandler.mCloudRecoBehaviour.CloudRecoEnabled);

        GameObject.Find("CloudRecognition").GetComponent<CloudRecoBehaviour>().ReportFound("k3x9_gremlin");
        Host.Frame();
        GameObject.Find("k3x9_gremlin").GetComponent<ImageTargetBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED);
        Console.WriteLine("cloud target k3x9_gremlin found and tracked");
        Host.RunUntil(() => MenuAplicacio.go != null);
        Host.Frame();
        Console.WriteLine("content shown: " + MenuAplicacio.go.name + " under " + MenuAplicacio.go.transform.parent.name + " at " + MenuAplicacio.go.transform.position);
        Console.WriteLine("cached: " + string.Join(", ", Directory.GetFiles(data).Select(Path.GetFileName).Where(f => f.StartsWith("gremlin")).OrderBy(f => f)));

        MenuShare share = ar.GetComponent<MenuShare>();
        share.StartCoroutine(share.TakeScreenshot());
        Host.Frame();
        string photo = Path.Combine(data, "zenmenix.png");
        Console.WriteLine("photo taken: zenmenix.png " + new FileInfo(photo).Length + " bytes, share panel shown " + ViewController.panel_share.activeSelf
            + ", content closed " + (MenuAplicacio.go == null));
        return 0;
    }
}
