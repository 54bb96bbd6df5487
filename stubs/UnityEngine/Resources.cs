// Stand-in for UnityEngine.Resources: text assets from the output's Resources folder, blank placeholders for art the game has no file for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> vAssets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            // Spine-Unity names a skeleton's data asset <name>_SkeletonData; any other untyped load is a prefab.
            return Load(path, path.EndsWith("_SkeletonData") ? typeof(Spine.Unity.SkeletonDataAsset) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (vAssets.TryGetValue(key, out Object cached)) return cached;

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            Object asset;
            if (File.Exists(file)) asset = new TextAsset(File.ReadAllText(file));
            else if (type == typeof(TextAsset)) asset = null;
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = new GameObject();
                Player.Objects.Remove(prefab);
                asset = prefab;
            }
            else asset = (Object)Activator.CreateInstance(type);

            if (asset != null) asset.name = Path.GetFileName(path);
            vAssets[key] = asset;
            return asset;
        }
    }
}
