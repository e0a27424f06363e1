// The engine's host side (plain, for running the scripts off-device): the start program and the tests drive the frame
// loop, set the input and read what was drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Drawn = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool Quit;
        public static int Vibrations;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        static bool pendingHeld;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.wasHeld = Input.held;
            Input.held = pendingHeld;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();

            foreach (Component c in Live()) if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            foreach (Component c in Live()) if (!c.started && Enabled(c)) { c.started = true; Send(c, "Start"); }
            // Exactly once per frame because deltaTime equals fixedDeltaTime, unlike Unity, which
            // runs FixedUpdate zero or more times per frame.
            foreach (Component c in Running()) Send(c, "FixedUpdate");
            foreach (Component c in Running()) Send(c, "Update");
            ResumeCoroutines(false);
            foreach (Component c in Live()) c.OnFrame();
            Drawn.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it several times per
            // frame, once for each GUI event.
            foreach (Component c in Running()) Send(c, "OnGUI");
            ResumeCoroutines(true);

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                d.target.DestroyNow();
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
                if (i > 100) System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray()) go.DestroyNow();
            coroutines.Clear();
            destroyQueue.Clear();
            Drawn.Clear();
            Errors.Clear();
            Quit = false;
            Vibrations = 0;
            Time.time = 0;
            PlayerPrefs.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Microphone.devices = new string[0];
            Microphone.recording = false;
            pendingHeld = Input.held = Input.wasHeld = false;
            Input.mouse = Vector3.zero;
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            Input.gyro = new Gyroscope();
            Screen.width = 1080;
            Screen.height = 1920;
        }

        public static void Mouse(Vector3 position, bool held)
        {
            Input.mouse = position;
            pendingHeld = held;
        }

        public static void Key(KeyCode key) { pendingKeys.Add(key); }
        public static void Acceleration(Vector3 a) { Input.acceleration = a; }
        public static void Gyro(bool enabled, Quaternion attitude) { Input.gyro = new Gyroscope { enabled = enabled, attitude = attitude }; }
        public static void Touches(params Touch[] touches) { Input.touches = touches; }
        public static void ScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Pause(bool pause)
        {
            foreach (Component c in Running()) Send(c, "OnApplicationPause", pause);
        }

        static IEnumerable<Component> Live()
        {
            return GameObject.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(c => !c.destroyed).ToList();
        }

        static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        static IEnumerable<Component> Running()
        {
            return Live().Where(c => c.started && Enabled(c) && c.gameObject.activeInHierarchy && !c.destroyed).ToList();
        }

        static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed || !c.gameObject.activeInHierarchy) return;
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        // Calls a script's method as the engine does: an exception is logged, and a returned IEnumerator runs as a coroutine.
        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Caught(e.InnerException); }
        }

        internal static void Caught(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.Ready(endOfFrame)) co.Step();
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(co => co.owner == (object)owner)) co.done = true;
        }

        internal static void StopCoroutinesUnder(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) StopCoroutinesOf(mb);
        }
    }
}
