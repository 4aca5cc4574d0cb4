// Stand-in for the Unity engine (not rebuilt): Time, advanced by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled by timeScale, like Unity.</summary>
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
