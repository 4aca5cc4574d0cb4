// Stand-in for the Unity engine (not rebuilt): Resources, TextAsset, ScriptableObject over the data folder next to the program.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", "" };

        /// <summary>Text assets and ScriptableObjects (filled from path.json) load from files; other assets are not shipped, so null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string root = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in TextExtensions)
                    if (File.Exists(root + ext))
                        return (T)(Object)new TextAsset(File.ReadAllText(root + ext)) { name = Path.GetFileName(path) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(root + ".json"))
            {
                var asset = (T)JsonUtility.FromJson(File.ReadAllText(root + ".json"), typeof(T));
                asset.name = Path.GetFileName(path);
                return asset;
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
