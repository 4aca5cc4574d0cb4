// Stand-in for the Unity engine (not rebuilt): Application (the editor player), Debug, Input, Screen,
// the enums KeyCode, RuntimePlatform, SystemLanguage, NetworkReachability, and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>URLs passed to OpenURL, in order; nothing is opened.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Always true in this stub; Unity gives true only inside the editor.
        /// </summary>
        public static bool isEditor => true;
        /// <summary>
        /// An editor platform picked by the host OS; on a device, Unity reports the player's
        /// platform, such as Android.
        /// </summary>
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
        /// <summary>
        /// Always NotReachable here, so the program always looks offline; Unity reports the
        /// device's current connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>The running program's version.</summary>
        public static string version => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        /// <summary>Every error logged, exceptions from messages and coroutines among them, for the host to read.</summary>
        public static readonly System.Collections.Generic.List<object> Errors = new System.Collections.Generic.List<object>();

        public static void LogError(object message)
        {
            Errors.Add(message);
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>No keyboard, mouse or touch: nothing is ever pressed.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait size here; Unity gives the actual screen or window size in
        /// pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode
    {
        Space = 32,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown, Hindi
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
