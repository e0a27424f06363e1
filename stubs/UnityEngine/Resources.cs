// Stand-in for UnityEngine.Resources (plain, for running the scripts off-device): loads from the Resources folder
// next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object found)) return found;
            string folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string name = Path.GetFileName(path);
            Object asset = null;
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, name + ".*").OrderBy(f => f))
                {
                    switch (Path.GetExtension(file).ToLowerInvariant())
                    {
                        case ".png": case ".jpg": asset = Texture2D.FromPng(File.ReadAllBytes(file)); break;
                        case ".wav": case ".ogg": case ".mp3": asset = AudioClip.FromBytes(name, File.ReadAllBytes(file)); break;
                        // A .guiskin gives an empty GUISkin here; Unity loads the saved skin.
                        case ".guiskin": asset = new GUISkin(); break;
                        default: continue;
                    }
                    asset.name = name;
                    break;
                }
            return loaded[path] = asset;
        }
    }
}
