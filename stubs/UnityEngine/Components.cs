// Stand-in for the Unity engine (not rebuilt): leaf components and assets as plain value holders
// (Camera, AudioSource, Animator, ParticleSystem, Collider, renderers, CanvasGroup, sprites, textures),
// the editor-only GUILayout/Gizmos, and AndroidJava* (the editor player never calls them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled)
                        return c;
                return null;
            }
        }

        /// <summary>Set only while a camera renders, which never happens here.</summary>
        public static Camera current => null;

        private float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        private static float Aspect => (float)Screen.width / Screen.height;

        /// <summary>Perspective projection to pixels; z is the distance along the view direction.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * TanHalfFov;
            return new Vector3((p.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
        }

        internal Vector3 ScreenDirection(Vector2 screen)
        {
            var d = new Vector3((screen.x / Screen.width * 2f - 1f) * TanHalfFov * Aspect, (screen.y / Screen.height * 2f - 1f) * TanHalfFov, 1f);
            return transform.rotation * d;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the ray through a screen point meets the rectangle's plane (no camera: straight along z).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var origin = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.transform.position;
            var dir = cam == null ? Vector3.forward : cam.ScreenDirection(screenPoint);
            var normal = rect.rotation * Vector3.forward;
            float den = Vector3.Dot(dir, normal);
            if (Math.Abs(den) < 1e-6f)
            {
                worldPoint = Vector3.zero;
                return false;
            }
            worldPoint = origin + dir * (Vector3.Dot(rect.position - origin, normal) / den);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private bool _paused;

        public bool mute { get; set; }
        /// <summary>No clip is ever loaded, so a started sound plays until paused.</summary>
        public bool isPlaying => _playing && !_paused;

        public void Play() { _playing = true; _paused = false; }
        public void Pause() => _paused = true;
        public void UnPause() => _paused = false;
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class Animation : Behaviour { }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var v) ? v : 0f;
    }

    /// <summary>A unit box (Unity's default collider size) scaled by the transform.</summary>
    public class Collider : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public sealed class ParticleSystem : Component
    {
        private bool _playing = true;

        /// <summary>Plays on awake, as Unity's default; alive while playing, since no particles are simulated.</summary>
        public bool enableEmission { get; set; } = true;

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                ps._playing = true;
        }

        public void Stop(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                ps._playing = false;
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (ps._playing)
                    return true;
            return false;
        }

        private ParticleSystem[] Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public class Renderer : Component { }

    public class MeshRenderer : Renderer { }

    public class Material : Object { }

    /// <summary>The alpha its Graphic is drawn with (nothing is drawn here).</summary>
    public sealed class CanvasRenderer
    {
        private readonly UI.Graphic _graphic;

        internal CanvasRenderer(UI.Graphic graphic) => _graphic = graphic;

        public float GetAlpha() => _graphic._alpha;

        public void SetAlpha(float alpha) => _graphic._alpha = alpha;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Size from a PNG header; anything else gives Unity's 8x8 "?" placeholder size.</summary>
        internal static Texture2D FromImage(byte[] data)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(8, 8);
        }

        private static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever clicked.</summary>
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    /// <summary>Editor scene-view drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>Java bridge of Android players; the editor player has none.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new NotSupportedException("No Java VM in the editor player");

        public void Call(string methodName, params object[] args) => throw new NotSupportedException();
        public void CallStatic(string methodName, params object[] args) => throw new NotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
