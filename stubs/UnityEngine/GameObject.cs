// Stand-in for UnityEngine.GameObject: a named node with a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mKeepOnLoad;
        internal bool mActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            var trans = new Transform();
            trans.mGameObject = this;
            mComponents.Add(trans);
            Player.Objects.Add(this);
        }

        /// <summary>
        /// This matches the whole name only; Unity also takes a '/'-separated path.
        /// </summary>
        public static GameObject Find(string name)
        {
            for (int i = Player.Objects.Count - 1; i >= 0; i--)
                if (Player.Objects[i].name == name && Player.Objects[i].activeInHierarchy) return Player.Objects[i];
            return null;
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get { return mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool before = activeInHierarchy;
            mActive = value;
            if (before != activeInHierarchy) ActiveChanged(!before);
        }

        internal void ActiveChanged(bool nowActive)
        {
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (nowActive) mb.Activated();
                    else mb.Deactivated();
                }
            foreach (Transform child in transform.mChildren.ToArray())
                if (child.gameObject.mActive) child.gameObject.ActiveChanged(nowActive);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activated();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T t) return t;
            return default(T);
        }

        /// <summary>
        /// This also searches inactive objects, which Unity skips unless includeInactive is true.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.mChildren)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Deactivated();
            mComponents.Remove(c);
            c.mDestroyed = true;
        }

        internal void DestroyObject()
        {
            foreach (Transform child in transform.mChildren.ToArray()) child.gameObject.DestroyObject();
            if (activeInHierarchy)
                foreach (Component c in mComponents)
                    if (c is MonoBehaviour mb) mb.Deactivated();
            transform.SetParent(null);
            foreach (Component c in mComponents) c.mDestroyed = true;
            mDestroyed = true;
            Player.Objects.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name);
            copy.mActive = mActive;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            for (int i = 1; i < mComponents.Count; i++)
            {
                Component c = mComponents[i].CloneComponent(copy);
                copy.mComponents.Add(c);
                map[mComponents[i]] = c;
            }
            foreach (Transform child in transform.mChildren)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal void StartTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb) mb.Activated();
            foreach (Transform child in transform.mChildren.ToArray()) child.gameObject.StartTree();
        }
    }
}
