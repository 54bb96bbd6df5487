// Stand-in for UnityEngine.Object: the base of engine objects, with Unity's null for destroyed ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.mDestroyed;
            bool bNull = b is null || b.mDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o == null); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && mDestroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// This takes effect at once; Unity destroys after the current Update loop, and until then
        /// the object is not yet null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyObject();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.mDestroyed = true;
        }

        /// <summary>
        /// Here a child marks its root; Unity accepts only root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Player.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T self) return self;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            copy.transform.SetParent(parent);
            copy.name = source.name + "(Clone)";
            copy.StartTree();
            return (T)map[original];
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && !(o is null) && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is IList l && !(v is string))
                        for (int i = 0; i < l.Count; i++)
                            if (l[i] is Object e && map.TryGetValue(e, out Object me)) l[i] = me;
                            else if (l[i] is EventDelegate d) l[i] = d.Remapped(map);
                }
        }
    }
}
