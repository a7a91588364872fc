// Stand-in for Unity's Object: name, fake null after Destroy, Instantiate (deep copy), Destroy, lookups.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName;

        /// <summary>
        /// A destroyed object still returns and takes its name here, where Unity throws
        /// MissingReferenceException.
        /// </summary>
        public string name
        {
            get { return this is Component c && (object)c.gameObject != null ? c.gameObject.objName : objName; }
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.objName = value; else objName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static Object Instantiate(Object original, Transform parent) { return Host.Copy(original, parent); }
        public static void Destroy(Object obj) { Host.Destroy(obj, false); }
        public static void DontDestroyOnLoad(Object obj) { Host.DontDestroy(obj); }
        public static T FindObjectOfType<T>() where T : Object { return (T)Host.Find(typeof(T)); }
    }

    [Flags]
    public enum HideFlags { DontSave = 52 }
}
