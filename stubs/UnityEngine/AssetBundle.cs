// Stand-in for UnityEngine.AssetBundle (plain, for running the scripts off-device). A bundle is UTF-8 text: the first
// line names the main object, each other line is a component type to add to it, or "Child/Type" for a child named Child.
using System;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public Object mainAsset;

        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroy(mainAsset);
            if (unloadAllLoadedObjects)
                foreach (GameObject go in GameObject.scene.ToArray())
                    if (go.bundle == this) Destroy(go);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = FromBytes(binary) };
        }

        internal static AssetBundle FromBytes(byte[] binary)
        {
            string[] lines = Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0) return null;
            var bundle = new AssetBundle { name = lines[0] };
            GameObject main = GameObject.CreateAsset(lines[0]);
            main.bundle = bundle;
            bundle.mainAsset = main;
            foreach (string line in lines.Skip(1))
            {
                GameObject target = main;
                string type = line;
                int slash = line.IndexOf('/');
                if (slash >= 0)
                {
                    string child = line.Substring(0, slash);
                    type = line.Substring(slash + 1);
                    Transform found = main.transform.Find(child);
                    if (found != null) target = found.gameObject;
                    else
                    {
                        target = GameObject.CreateAsset(child);
                        target.bundle = bundle;
                        target.transform.parent = main.transform;
                    }
                }
                if (type.Length > 0) target.AddComponent(FindType(type));
            }
            return bundle;
        }

        static Type FindType(string name)
        {
            // Component types live in this assembly or in one that references it.
            string stubs = typeof(Component).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && t.IsSubclassOf(typeof(Component)))
                ?? throw new TypeLoadException("No component type " + name);
        }
    }

    public class AssetBundleCreateRequest
    {
        /// <summary>
        /// Always done with progress 1, since the bundle is built inside LoadFromMemoryAsync,
        /// unlike Unity, where the request finishes over later frames.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public AssetBundle assetBundle { get; internal set; }
    }
}
