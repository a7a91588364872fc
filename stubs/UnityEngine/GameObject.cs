// Stand-in for Unity's GameObject: components, active state, layer, scene membership.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform trm;
        internal SceneData ownScene;
        internal bool active = true;

        public GameObject(string name) : this(name, SceneData.Active) { }

        internal GameObject(string name, SceneData scene)
        {
            objName = name;
            ownScene = scene;
            Host.Register(this);
            Attach(typeof(Transform));
        }

        public Transform transform { get { return trm; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeInHierarchy { get { return !destroyed && active && ((object)trm.parentTrm != null ? trm.parentTrm.gameObject.activeInHierarchy : ownScene != null); } }
        public Scene scene { get { return new Scene(trm.root.gameObject.ownScene); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            // DisallowMultipleComponent is not checked, so a second copy is added where Unity
            // refuses it with an error.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach(type);
            Host.Refresh(this);
            return c;
        }

        internal Component Attach(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(trm)) return trm;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Host.Defaults(c);
            if (c is Transform t)
            {
                if ((object)trm != null)
                {
                    t.Replace(trm);
                    components.Remove(trm);
                    trm.destroyed = true;
                }
                trm = t;
                components.Insert(0, t);
            }
            else components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return trm.GetComponentsInChildren<T>(includeInactive); }
    }
}
