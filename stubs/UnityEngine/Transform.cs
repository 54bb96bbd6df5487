// Stand-in for UnityEngine.Transform: parent, children and local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();
        Transform mParent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public Transform root { get { return mParent == null ? this : mParent.root; } }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }

        /// <summary>
        /// Unlike Unity, a path with '/' is not followed; only a direct child's name matches.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in mChildren)
                if (child.gameObject.name == childName) return child;
            return null;
        }

        public void SetParent(Transform value)
        {
            if (ReferenceEquals(mParent, value)) return;
            for (Transform t = value; t != null; t = t.mParent)
                if (ReferenceEquals(t, this))
                {
                    Debug.Log("Setting the parent of " + gameObject.name + " to itself or its child is refused, as Unity does.\n" + System.Environment.StackTrace);
                    return;
                }
            bool before = gameObject.activeInHierarchy;
            mParent?.mChildren.Remove(this);
            mParent = value;
            mParent?.mChildren.Add(this);
            if (before != gameObject.activeInHierarchy) gameObject.ActiveChanged(!before);
        }
    }
}
