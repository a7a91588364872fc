// Stand-in for Unity's Component, Behaviour and MonoBehaviour: owner object, lookups, enabled, coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.trm; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.trm.FindInChildren<T>(includeInactive, null); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); GetComponentsInChildren(l, includeInactive); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results, bool includeInactive = false) { results.Clear(); go.trm.FindInChildren(includeInactive, results); }

        public T GetComponentInParent<T>()
        {
            for (var t = go.trm; (object)t != null; t = t.parentTrm)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; if ((object)go != null) Host.Refresh(go); }
        }

        public bool isActiveAndEnabled { get { return onEnabled; } }
        internal void SetEnabledQuiet(bool value) { _enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.FindMethod(GetType(), methodName, 0);
            // A missing method throws NullReferenceException here; Unity logs an error instead.
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopAllCoroutines() { Host.StopRoutines(this); }
    }
}
