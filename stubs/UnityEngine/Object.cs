// Stand-in for the Unity engine (not rebuilt): UnityEngine.Object (destroyed-is-null, Destroy, Instantiate).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destruction happens at the end of the frame (after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f) => EngineHost.DestroyLater(obj, t);

        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // No warning is logged for a child here, unlike Unity, which keeps only root objects
            // across loads and warns otherwise; a child's own scene field is not read while it has
            // a parent.
            if (go != null)
                go._scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            // Only components on active objects are gathered, so T = GameObject finds nothing
            // here, unlike Unity, which also returns active game objects and other loaded objects
            // such as ScriptableObjects.
            foreach (GameObject go in EngineHost.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go._components)
                        if (c is T t)
                            found.Add(t);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // Other objects get a shallow copy that shares reference fields and keeps the same
            // name, whereas Unity copies serialized data and adds "(Clone)" to the name.
            if (!(original is GameObject) && !(original is Component))
                return (T)original.MemberwiseClone();
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (worldPositionStays)
            {
                copy.transform.position = src.transform.position;
                copy.transform.rotation = src.transform.rotation;
            }
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    RemapFields(c, c.GetType(), map);
            if (copy.activeInHierarchy)
                EngineHost.Activate(copy, true);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null, false);
            Transform tr = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            tr.position = position;
            tr.rotation = rotation;
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go._activeSelf = src._activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (Component c in src._components)
            {
                if (c is Transform)
                    continue;
                // The memberwise copy keeps every field, private non-serialized ones included;
                // Unity's copy gives non-serialized fields their initial values instead.
                var cc = (Component)c.MemberwiseClone();
                cc._gameObject = go;
                cc._awoken = false;
                if (cc is MonoBehaviour mb)
                    mb._started = false;
                go._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform._children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Unity copies serialized values: references into the copied tree point at the copies,
        /// lists and serializable objects are copied; runtime delegates are not, a component's keep
        /// their initial values.</summary>
        static void RemapFields(object obj, System.Type type, Dictionary<Object, Object> map)
        {
            object fresh = null;
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(System.Delegate).IsAssignableFrom(f.FieldType) && obj is Component)
                        f.SetValue(obj, f.GetValue(fresh ??= System.Activator.CreateInstance(type, true)));
                    else if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string))
                        f.SetValue(obj, CopyValue(f.GetValue(obj), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object c) ? c : o;
                case System.Delegate _:
                    return null;
                case System.Array a:
                    var arr = (System.Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)System.Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                        if (!(item is System.Delegate))
                            copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (v.GetType().IsDefined(typeof(System.SerializableAttribute), false) && !v.GetType().IsValueType && v.GetType().Assembly != typeof(object).Assembly)
            {
                object clone = CloneMethod.Invoke(v, null);
                RemapFields(clone, clone.GetType(), map);
                return clone;
            }
            return v;
        }
    }
}
