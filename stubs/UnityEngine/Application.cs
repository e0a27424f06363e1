// Stand-in for UnityEngine's Application, PlayerPrefs, Handheld, SystemInfo and Microphone (plain, for running the
// scripts off-device): the data folder comes from UNITY_PERSISTENT_DATA_PATH, the device facts from this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "app-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Host.Quit = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        internal static void Clear() { values.Clear(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Vibrations++; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture.ToString(); } }
    }

    public static class Microphone
    {
        public static string[] devices = new string[0];
        public static bool recording;

        public static bool IsRecording(string deviceName) { return recording; }
    }
}
