// Stand-in for Unity's Transform and RectTransform: hierarchy, local/world placement, UI rects from anchors.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTrm;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;

        public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public int childCount { get { return children.Count; } }
        internal Transform root { get { var t = this; while ((object)t.parentTrm != null) t = t.parentTrm; return t; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform parent { get { return parentTrm; } set { SetParent(value); } }

        public Vector3 position
        {
            get { return (object)parentTrm != null ? parentTrm.ToWorld(localPosition) : localPosition; }
            set { localPosition = (object)parentTrm != null ? parentTrm.ToLocal(value) : value; }
        }

        public Quaternion rotation
        {
            get { return (object)parentTrm != null ? parentTrm.rotation * localRotation : localRotation; }
            set { localRotation = (object)parentTrm != null ? Inverse(parentTrm.rotation) * value : value; }
        }

        internal Vector3 lossy
        {
            get { var p = (object)parentTrm != null ? parentTrm.lossy : Vector3.one; var s = localScale; return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z); }
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        internal Vector3 ToWorld(Vector3 p)
        {
            var s = localScale;
            var v = localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + localPosition;
            return (object)parentTrm != null ? parentTrm.ToWorld(v) : v;
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            if ((object)parentTrm != null) p = parentTrm.ToLocal(p);
            var v = Inverse(localRotation) * (p - localPosition);
            var s = localScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentTrm) return;
            Vector3 pos = position, sc = lossy;
            Quaternion rot = rotation;
            var oldRoot = root.gameObject.ownScene;
            var old = parentTrm;
            if ((object)parentTrm != null) parentTrm.children.Remove(this);
            parentTrm = p;
            if ((object)p != null) p.children.Add(this);
            else go.ownScene = oldRoot;
            if (worldPositionStays)
            {
                var ps = (object)p != null ? p.lossy : Vector3.one;
                localScale = new Vector3(ps.x == 0 ? 0 : sc.x / ps.x, ps.y == 0 ? 0 : sc.y / ps.y, ps.z == 0 ? 0 : sc.z / ps.z);
                rotation = rot;
                position = pos;
            }
            Host.Refresh(go);
            // Only the old and new parents hear OnTransformChildrenChanged here; Unity also sends
            // OnTransformParentChanged to the moved object and its children, which this stub never
            // sends.
            Host.Send(old?.gameObject, "OnTransformChildrenChanged");
            Host.Send(p?.gameObject, "OnTransformChildrenChanged");
        }

        public void SetAsLastSibling()
        {
            if ((object)parentTrm == null) return;
            parentTrm.children.Remove(this);
            parentTrm.children.Add(this);
            Host.Send(parentTrm.gameObject, "OnTransformChildrenChanged");
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        internal T FindInChildren<T>(bool includeInactive, List<T> all)
        {
            if (!includeInactive && !go.activeInHierarchy) return default(T);
            foreach (var c in go.components)
                if (!c.destroyed && c is T t) { if (all == null) return t; all.Add(t); }
            foreach (var ch in children.ToArray())
            {
                var r = ch.FindInChildren(includeInactive, all);
                if (all == null && r != null) return r;
            }
            return default(T);
        }

        internal List<GameObject> FindAll(List<GameObject> l = null)
        {
            l = l ?? new List<GameObject>();
            l.Add(go);
            foreach (var c in children) c.FindAll(l);
            return l;
        }

        internal virtual void CopyValues(Transform o)
        {
            localPos = o.localPos;
            localRotation = o.localRotation;
            localScale = o.localScale;
        }

        internal void Replace(Transform o)
        {
            parentTrm = o.parentTrm;
            children.AddRange(o.children);
            foreach (var c in children) c.parentTrm = this;
            if ((object)parentTrm != null) parentTrm.children[parentTrm.children.IndexOf(o)] = this;
            CopyValues(o);
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get; set; }

        Rect ParentRect { get { return parentTrm is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

        Vector2 AnchorRef
        {
            get
            {
                var p = ParentRect;
                return new Vector2(p.x + p.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                    p.y + p.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
            }
        }

        public override Vector3 localPosition
        {
            get { var a = AnchorRef; return new Vector3(a.x + anchoredPosition.x, a.y + anchoredPosition.y, localPos.z); }
            set { var a = AnchorRef; anchoredPosition = new Vector2(value.x - a.x, value.y - a.y); localPos = value; }
        }

        public Rect rect
        {
            get
            {
                var p = ParentRect;
                float w = p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            // A null array or one with fewer than four slots throws here, where Unity logs an
            // error and returns without writing.
            var r = rect;
            corners[0] = ToWorld(new Vector3(r.x, r.y, 0));
            corners[1] = ToWorld(new Vector3(r.x, r.y + r.height, 0));
            corners[2] = ToWorld(new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = ToWorld(new Vector3(r.x + r.width, r.y, 0));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom, end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1 : 0;
            Vector2 mn = anchorMin, mx = anchorMax, d = sizeDelta, ap = anchoredPosition;
            if (vertical) { mn.y = mx.y = a; d.y = size; ap.y = end ? -inset - size * (1 - pivot.y) : inset + size * pivot.y; }
            else { mn.x = mx.x = a; d.x = size; ap.x = end ? -inset - size * (1 - pivot.x) : inset + size * pivot.x; }
            anchorMin = mn; anchorMax = mx; sizeDelta = d; anchoredPosition = ap;
        }

        internal override void CopyValues(Transform o)
        {
            base.CopyValues(o);
            if (o is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; anchoredPosition = r.anchoredPosition;
            }
            else localPosition = o.localPos;
        }
    }
}
