using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vuforia;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh engine, a fresh device, the app's statics as they start, and its own server and data folders.
public abstract class Fixture : IDisposable
{
    /// <summary>
    /// Snapshot of every writable static field in the app's assembly, taken once when the class
    /// loads. Each test writes these values back. Reference values come back as the same objects,
    /// so changes made inside them are not undone. Constants and readonly fields are skipped
    /// because they cannot be written. Open generic types are skipped because their statics cannot
    /// be read.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> initial = typeof(MenuAplicacio).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

    /// <summary>
    /// Field initialisers run for every test instance, so each test gets two new folders, and
    /// Dispose deletes them.
    /// </summary>
    protected readonly string server = Temp(), data = Temp();

    protected Fixture()
    {
        Host.Reset();
        VuforiaHost.Reset();
        foreach (var f in initial) f.Key.SetValue(null, f.Value);
        // Downloads are read from this test's server folder through file URLs.
        Environment.SetEnvironmentVariable("WWW_BASE", "file://" + server);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
    }

    public void Dispose()
    {
        Directory.Delete(server, true);
        Directory.Delete(data, true);
    }

    static string Temp() { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zt" + Guid.NewGuid().ToString("N"))).FullName; }

    // What the server answers at a path (with its query).
    protected void Serve(string path, string text)
    {
        string file = server + path;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    // The example's server content, the app's scene, and frames run until start-up has loaded the dataset.
    protected void StartApp(bool withServer = true)
    {
        string content = Path.Combine(AppContext.BaseDirectory, "content");
        if (withServer) foreach (string f in Directory.GetFiles(content, "*", SearchOption.AllDirectories))
        {
            // Serve creates the file's folder, and the copy then overwrites the empty text with
            // the real content.
            Serve(f.Substring(content.Length), "");
            File.Copy(f, server + f.Substring(content.Length), true);
        }
        PlayerPrefs.SetInt("tutorial", 5);
        Scene.Build();
        // Start-up is done once the QR reader on ARCamera is enabled. The wait is capped at 300
        // frames.
        Host.RunUntil(() => Ar.GetComponent<QRreader>().enabled, 300);
    }

    protected static GameObject Ar { get { return GameObject.Find("ARCamera"); } }

    protected static GameObject With(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    protected static AnimationClip Clip(Animation animation, string name, float length)
    {
        var clip = new AnimationClip { name = name, length = length };
        animation.AddClip(clip, name);
        return clip;
    }
}
