// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): assets are files under a
// Resources folder beside the program. A TextAsset is the file's text; a ScriptableObject is a new
// instance with the file's JSON laid over it before it wakes. Each asset is loaded once and then shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset) return asset;
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"));
            if (file == null) return null;
            string text = File.ReadAllText(file);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(text);
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                asset = ScriptableObject.CreateInstance(systemTypeInstance, so => JsonUtility.FromJsonOverwrite(text, so));
            }
            else return null;
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return asset;
        }
    }
}
