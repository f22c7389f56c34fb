// Stand-in for UnityEngine's GameObject (engine not available here): components, activation, lookup by name and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list with its Transform first, registers the object with
    /// Engine unless it was built while Engine.buildingAsset was above zero, and answers component,
    /// message and lookup queries by walking that list and the Transform's parent and child links,
    /// skipping destroyed components and, unless asked otherwise, inactive objects.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool isAsset;   // part of a loaded view ("prefab asset"): never awakes, not in the scene
        internal bool ddol;      // DontDestroyOnLoad root
        private bool _active = true;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            _transform = new Transform();
            _transform.gameObject = this;
            comps.Add(_transform);
            if (!isAsset) Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here as a tag, unlike Unity, where a tag not defined in the
        /// project's tag settings is rejected with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) { return tag == t; }

        // ---- activation ----
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return !isAsset && ActiveChain; } }
        internal bool ActiveChain
        {
            get { for (var t = _transform; t != null; t = t.parent) if (!t.gameObject._active) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (_active == value || destroyed) return;
            bool was = activeInHierarchy;
            _active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Console.Error.WriteLine("AddComponent: cannot add " + type.FullName + " to " + name);
                return null;
            }
            foreach (var req in Engine.Required(type))
                if (GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (!isAsset)
            {
                Engine.Register(c);
                if (activeInHierarchy) Engine.Awaken(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            return a.Length > 0 ? a[0] : default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            var l = new List<Component>();
            Collect(this, type, false, l, true);
            return l.Count > 0 ? l[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<Component>();
            Collect(this, typeof(T), includeInactive, l, false);
            var r = new T[l.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
            return r;
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(this, type, includeInactive, l, false);
            return l.ToArray();
        }

        private static bool Collect(GameObject go, Type type, bool inactive, List<Component> l, bool first)
        {
            if (go.destroyed || (!inactive && !go.ActiveChain)) return false;
            foreach (var c in go.comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) { l.Add(c); if (first) return true; }
            foreach (var ch in go._transform.children.ToArray())
                if (Collect(ch.gameObject, type, inactive, l, first) && first) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!t.gameObject.ActiveChain) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = _transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.ActiveChain) l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in comps.ToArray()) if (!c.destroyed) Engine.CallByName(c, methodName, value);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }
        public void BroadcastMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, value);
            foreach (var ch in _transform.children.ToArray()) ch.gameObject.BroadcastMessage(methodName, value);
        }
        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (var t = _transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value);
        }

        // ---- static lookup (active scene objects only) ----
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') >= 0) { var g = Engine.FindByPath(name.TrimStart('/')); return g != null && g.activeInHierarchy ? g : null; }
            foreach (var go in Engine.Objects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws for a tag
            // missing from the project's tag settings.
            foreach (var go in Engine.Objects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in Engine.Objects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}
