// Stand-in for Unity's UnityEngine.UI: layout groups and their rebuild, and the few widgets the game names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DrivenTransformProperties
    {
        AnchoredPosition = 6,
        Rotation = 16,
        Anchors = 3840,
        SizeDeltaX = 4096,
        SizeDeltaY = 8192
    }

    // Editor-only bookkeeping in the engine (locks driven values in the inspector); nothing to do here.
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
        }

        public void Clear()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        protected DrivenRectTransformTracker m_Tracker;
        readonly List<RectTransform> _rectChildren = new List<RectTransform>();

        protected List<RectTransform> rectChildren => _rectChildren;
        protected RectTransform rectTransform => transform as RectTransform;

        public virtual void CalculateLayoutInputHorizontal()
        {
            _rectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                // Any active RectTransform child counts in this stub; Unity also leaves out
                // children whose layout element is set to ignore layout.
                if (transform.GetChild(i) is RectTransform rt && rt.gameObject.activeInHierarchy)
                {
                    _rectChildren.Add(rt);
                }
            }
            m_Tracker.Clear();
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected virtual void OnEnable() => SetDirty();

        protected virtual void OnTransformChildrenChanged() => SetDirty();

        protected virtual void OnDisable()
        {
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                return;
            }
            currentValue = newValue;
            SetDirty();
        }

        protected void SetDirty()
        {
            if (isActiveAndEnabled)
            {
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            }
        }
    }

    // Rebuilds at once: from the topmost ancestor that is laid out by a group, every active group below
    // runs its horizontal then vertical passes (inputs from the leaves up, layout from the root down).
    public static class LayoutRebuilder
    {
        static bool _rebuilding;

        /// <summary>
        /// Unity only queues the rebuild and runs it at the next canvas update, so several marks in
        /// one frame cost one pass; here each call lays out at once, and calls made during a
        /// rebuild are dropped.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || _rebuilding)
            {
                return;
            }
            Transform root = rect;
            while (root.parent != null && HasGroup(root.parent))
            {
                root = root.parent;
            }
            var groups = new List<LayoutGroup>();
            // Only LayoutGroup components take part here; Unity's rebuild also runs other layout
            // controllers, such as content size fitters, and reads layout elements.
            foreach (var g in root.GetComponentsInChildren<LayoutGroup>())
            {
                if (g.isActiveAndEnabled)
                {
                    groups.Add(g);
                }
            }
            _rebuilding = true;
            try
            {
                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    groups[i].CalculateLayoutInputHorizontal();
                }
                groups.ForEach(g => g.SetLayoutHorizontal());
                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    groups[i].CalculateLayoutInputVertical();
                }
                groups.ForEach(g => g.SetLayoutVertical());
            }
            finally
            {
                _rebuilding = false;
            }
        }

        static bool HasGroup(Transform t)
        {
            var g = t.GetComponent<LayoutGroup>();
            return g != null && g.isActiveAndEnabled;
        }
    }

    public class Button : MonoBehaviour
    {
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class CanvasScaler : MonoBehaviour
    {
    }
}
