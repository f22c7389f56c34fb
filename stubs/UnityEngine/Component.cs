// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not available here): lookups, enabled, Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, started, enabledCalled;
        private GameObject _go;

        public GameObject gameObject { get { return _go; } internal set { _go = value; } }
        public Transform transform { get { return _go != null ? _go.transform : null; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        /// <summary>
        /// Any string is compared as is here, so an undefined tag just gives false; Unity reports a
        /// tag that is not defined as an error.
        /// </summary>
        public bool CompareTag(string t) { return _go.tag == t; }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public Component GetComponent(string type) { return _go.GetComponent(type); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return _go.GetComponents(type); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _go.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return _go.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _go.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { _go.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName) { _go.BroadcastMessage(methodName, null); }
        public void BroadcastMessage(string methodName, object value) { _go.BroadcastMessage(methodName, value); }
        public void SendMessageUpwards(string methodName, object value = null) { _go.SendMessageUpwards(methodName, value); }

        // Live, awake, on an active object and (for behaviours) enabled.
        internal bool Running
        {
            get
            {
                if (destroyed || _go == null || !_go.activeInHierarchy) return false;
                var b = this as Behaviour;
                return b == null || b.enabled;
            }
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (destroyed || !awoken || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value && !enabledCalled) { enabledCalled = true; Engine.CallLife(this, "OnEnable"); }
                else if (!value && enabledCalled) { enabledCalled = false; Engine.CallLife(this, "OnDisable"); }
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

        internal void SetEnabledQuiet(bool v) { _enabled = v; }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        /// <summary>
        /// Only the IEnumerator form exists here; Unity can also start and stop coroutines by
        /// method name with StartCoroutine(string) and StopCoroutine(string).
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
    }
}
