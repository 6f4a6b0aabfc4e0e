// Stand-in for Unity: Transform and RectTransform.
// Leaves out: rotation (world position = parent's world position + localPosition, scale not
// composed), sibling order API, anchors/pivots (a RectTransform's pivot is its centre and
// anchoredPosition is its local x/y), and layout.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return mParent is null ? m_LocalPosition : mParent.position + m_LocalPosition; }
            set { m_LocalPosition = mParent is null ? value : value - mParent.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        // Moves the object between the scene's root list and the new parent's children.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (mParent is object) mParent.mChildren.RemoveAt(mParent.mChildren.FindIndex(c => ReferenceEquals(c, this)));
            else GameObject.RemoveRoot(gameObject);
            mParent = newParent;
            if (newParent is object) newParent.mChildren.Add(this);
            else GameObject.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            Frame.AwakeTree(gameObject);
        }

        // Direct children by name, or a '/'-path of them; inactive children too.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.mChildren)
                {
                    if (c.gameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next is null) return null;
                cur = next;
            }
            return cur;
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField] private Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        // Centred on the pivot, sized by sizeDelta.
        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) m_SizeDelta.x = size;
            else m_SizeDelta.y = size;
        }
    }
}
