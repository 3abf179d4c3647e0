// Stand-in for Unity's Resources: blank assets named after the placeholder files under Assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>Finds Assets/Resources/path.* without regard to case; null when there is none.</summary>
        public static Object Load(string path)
        {
            return LoadAssetAtPath("Assets/Resources/" + path, typeof(Object));
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string key = Path.ChangeExtension(assetPath, null).ToLowerInvariant();
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                asset = Find(key);
                _loaded[key] = asset;
            }
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object Find(string key)
        {
            string dir = Path.GetDirectoryName(Application.dataPath);
            foreach (string part in Path.GetDirectoryName(key).Split('/', '\\'))
            {
                if (part.Length == 0) continue;
                string next = null;
                if (Directory.Exists(dir))
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) next = d;
                if (next == null) return null;
                dir = next;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(key), StringComparison.OrdinalIgnoreCase)) continue;
                string name = Path.GetFileNameWithoutExtension(file);
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".mat": return new Material(name);
                    case ".png": return new Texture2D { name = name };
                    case ".ogg": return new AudioClip { name = name };
                }
            }
            return null;
        }
    }
}
