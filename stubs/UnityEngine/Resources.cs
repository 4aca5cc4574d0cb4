// Stand-in for the Unity engine (not rebuilt): Resources, TextAsset, ScriptableObject over the data folder next to the program.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", "" };

        /// <summary>Assets the host puts in the build by path (a test's blank placeholder prefabs); none ship.</summary>
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>Text assets and ScriptableObjects (filled from path.json) load from files; other assets are not shipped, so null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Assets.TryGetValue(path, out Object placed) && placed is T asset)
                return asset;
            string root = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in TextExtensions)
                    if (File.Exists(root + ext))
                        return (T)(Object)new TextAsset(File.ReadAllText(root + ext)) { name = Path.GetFileName(path) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(root + ".json"))
            {
                var filled = (T)JsonUtility.FromJson(File.ReadAllText(root + ".json"), typeof(T));
                filled.name = Path.GetFileName(path);
                return filled;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => System.Activator.CreateInstance<T>();
    }
}
