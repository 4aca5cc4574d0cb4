// Stand-in for the Unity engine (not rebuilt): the player loop a host drives frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Does the engine's part: Awake/OnEnable at creation or activation, Start before the first Update,
    /// Update, coroutines, deferred destroys and scene loads, each message found by name like Unity.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> _pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, System.Action> _scenes = new Dictionary<string, System.Action>();
        static readonly Dictionary<(System.Type, string), MethodInfo> _methods = new Dictionary<(System.Type, string), MethodInfo>();
        static string _pendingScene;
        static AsyncOperation _pendingSceneOp;

        public static void RegisterScene(string name, System.Action build) => _scenes[name] = build;

        public static void Frames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
                Frame(dt);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Time.frameCount++;
            // A large dt is applied in full here, while Unity caps each frame's deltaTime at
            // Time.maximumDeltaTime, a third of a second by default.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            // Only Update is sent each frame: unlike Unity's player loop, this one sends no
            // FixedUpdate or LateUpdate.
            foreach (GameObject go in Objects.ToArray())
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && mb._started && mb.enabled && !mb._destroyed && go.activeInHierarchy)
                        Send(mb, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (var d in _pendingDestroy.ToArray())
                if (d.at <= Time.time)
                {
                    _pendingDestroy.Remove(d);
                    DestroyNow(d.obj);
                }
            if (_pendingScene != null)
                LoadPendingScene();
        }

        /// <summary>Sends OnApplicationPause(paused) to every awake behaviour on an active object.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._awoken)
                            Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Destroys every object, DontDestroyOnLoad ones too, and drops pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.transform._parent == null)
                    DestroyNow(go);
            Objects.Clear();
            _pendingStart.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _pendingScene = null;
            _pendingSceneOp = null;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.SetActive("");
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in _pendingStart.ToArray())
                {
                    if (mb._destroyed)
                        _pendingStart.Remove(mb);
                    else if (mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        _pendingStart.Remove(mb);
                        mb._started = true;
                        if (Send(mb, "Start") is IEnumerator routine)
                            Run(mb, routine);
                        again = true;
                    }
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._stopped && !co._done && co.Ready(endOfFrame))
                    co.Step();
                if (co._stopped || co._done)
                    _coroutines.Remove(co);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            co.Step();
            if (!co._done)
                _coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
                if (co._owner == (object)owner)
                    co._stopped = true;
        }

        /// <summary>Awake, then OnEnable when enabled; the behaviour then waits for its Start.</summary>
        internal static void Wake(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
                if (c is MonoBehaviour mb)
                    _pendingStart.Add(mb);
            }
            if (c is Behaviour b && b.enabled && !c._destroyed)
                Send(c, "OnEnable");
        }

        /// <summary>Called when go's activeInHierarchy changes; walks the children that follow it.</summary>
        internal static void Activate(GameObject go, bool active)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (active)
                    Wake(c);
                else if (c._awoken && c is Behaviour b)
                {
                    if (b.enabled)
                        Send(c, "OnDisable");
                    if (c is MonoBehaviour mb)
                        StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf)
                    Activate(child.gameObject, active);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj != null)
                _pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Activate(go, false);
                MarkDestroyed(go);
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c._awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                    Send(c, "OnDisable");
                if (c is MonoBehaviour mb)
                    StopCoroutines(mb);
                if (c._awoken)
                    Send(c, "OnDestroy");
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else if (!(obj is Component))
                obj._destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c._awoken)
                    Send(c, "OnDestroy");
                if (c is MonoBehaviour mb)
                    StopCoroutines(mb);
                c._destroyed = true;
            }
            foreach (Transform child in go.transform._children.ToArray())
                MarkDestroyed(child.gameObject);
            go._destroyed = true;
            Objects.Remove(go);
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            _pendingScene = name;
            _pendingSceneOp = op;
        }

        static void LoadPendingScene()
        {
            string name = _pendingScene;
            AsyncOperation op = _pendingSceneOp;
            _pendingScene = null;
            _pendingSceneOp = null;
            foreach (GameObject go in Objects.ToArray())
                if (go.transform._parent == null && go._scene.name != SceneManagement.SceneManager.DontDestroyScene.name)
                    DestroyNow(go);
            SceneManagement.SceneManager.SetActive(name);
            if (_scenes.TryGetValue(name, out System.Action build))
                build();
            if (op != null)
                op.isDone = true;
        }

        /// <summary>Calls the named message if the runtime type or a base below MonoBehaviour declares it.</summary>
        internal static object Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour))
                return null;
            var types = args.Length == 0 ? System.Type.EmptyTypes : new[] { typeof(bool) };
            MethodInfo m = FindMethod(c.GetType(), message, types);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        internal static MethodInfo FindMethod(System.Type type, string name, System.Type[] args)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (System.Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return _methods[(type, name)] = m;
        }
    }
}
