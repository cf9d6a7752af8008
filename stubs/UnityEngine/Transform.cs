// A plain stand-in of the Unity engine for this project's player: transforms. World position is
// the parent's world position plus the local one; rotation and scale do not enter it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition = Vector3.zero;
        private Vector3 m_localScale = Vector3.one;
        private Vector3 m_localEulerAngles = Vector3.zero;

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localEulerAngles; }
            // Stored as given; Unity returns these angles normalized to 0 to 360 degrees.
            set { m_localEulerAngles = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = ReferenceEquals(m_parent, null) ? value : value - m_parent.position; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            // No check stops a transform from becoming its own parent or a descendant's child,
            // which Unity refuses.
            m_parent = parent;
            if (ReferenceEquals(parent, null))
            {
                if (!m_gameObject.m_asset)
                {
                    Scene.Roots.Add(this);
                }
            }
            else
            {
                parent.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (m_gameObject.activeInHierarchy)
            {
                Scene.AwakeTree(m_gameObject);
            }
        }

        internal void Detach()
        {
            Siblings().Remove(this);
            m_parent = null;
        }

        private List<Transform> Siblings()
        {
            return ReferenceEquals(m_parent, null) ? Scene.Roots : m_parent.m_children;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            if (!siblings.Remove(this))
            {
                return;
            }
            siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal virtual void CopyValues(Transform from)
        {
            m_localPosition = from.m_localPosition;
            m_localScale = from.m_localScale;
            m_localEulerAngles = from.m_localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 m_sizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        internal override void CopyValues(Transform from)
        {
            base.CopyValues(from);
            var rect = from as RectTransform;
            if (rect != null)
            {
                m_sizeDelta = rect.m_sizeDelta;
            }
        }
    }
}
