// Stand-in for the Unity engine (not rebuilt): GameObject (components, activation, scene).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal SceneManagement.Scene _scene;
        Transform _transform;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            _scene = SceneManagement.SceneManager.GetActiveScene();
            EngineHost.Objects.Add(this);
        }

        public Transform transform => _transform;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public SceneManagement.Scene scene => _transform._parent == null ? _scene : _transform.root.gameObject._scene;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
                EngineHost.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adding a RectTransform replaces the Transform, as in Unity.</summary>
        public Component AddComponent(System.Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    var rt = new RectTransform { _gameObject = this };
                    rt.CopyLocal(_transform);
                    rt.TakeChildrenOf(_transform);
                    _components[0] = rt;
                    _transform = rt;
                }
                return _transform;
            }
            // This stub adds nothing for a [RequireComponent] attribute, unlike Unity, whose
            // AddComponent also adds the components the new type requires.
            var c = (Component)System.Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (activeInHierarchy)
                EngineHost.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t)
                    return t;
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go._components)
                if (c is T t)
                    list.Add(t);
            foreach (Transform child in go._transform._children)
                Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = _transform; t != null; t = t._parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                        return found;
                }
            return default;
        }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            // Only the object's own name is compared here, so a path with '/' matches only an
            // object literally named that way; Unity's GameObject.Find also accepts a path through
            // parents to a child.
            foreach (GameObject go in EngineHost.Objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}
