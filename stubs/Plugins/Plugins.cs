// Stand-in for the device plug-ins: launch link, photo album and screen recorder (plain, for running the scripts off-device).
using System;
using System.Collections;
using System.IO;
using UnityEngine;

// Android plug-in handing over the link the app was opened with; it keeps it under PlayerPrefs "url".
public static class CustomUrlSchemeAndroid
{
    public static string GetLaunchedUrl() { return PlayerPrefs.GetString("url", ""); }
}

// Photo-album plug-in: saves the screen as a PNG into the album folder.
public static class ScreenshotManager
{
    public static IEnumerator Save(string fileName, string albumName)
    {
        yield return new WaitForEndOfFrame();
        string folder = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, fileName + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png"), Capture.ReadScreen().EncodeToPNG());
    }
}

// Screen-recording plug-in; videoThumb is the thumbnail of the last recording.
public static class Capture
{
    public static Texture2D videoThumb;
    public static bool recording;

    public static void StartRecording() { recording = true; }

    public static void StopRecording()
    {
        recording = false;
        videoThumb = ReadScreen();
    }

    internal static Texture2D ReadScreen()
    {
        var tex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        return tex;
    }
}
