// Stand-in for the Unity engine (not rebuilt): SceneManager and Scene; scenes are builders the host registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Scene DontDestroyScene = new Scene { name = "DontDestroyOnLoad" };
        static Scene _active = new Scene { name = "" };

        public static Scene GetActiveScene() => _active;

        internal static void SetActive(string name) => _active = new Scene { name = name };

        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineHost.RequestScene(sceneName, op);
            return op;
        }
    }
}
