// Stand-in for UnityEngine.Component and Behaviour: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return mGameObject.transform; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

        // Unity copies a script's public fields; an engine part keeps all its state.
        internal Component CloneComponent(GameObject owner)
        {
            var c = (Component)System.Activator.CreateInstance(GetType());
            c.mGameObject = owner;
            c.name = name;
            for (System.Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if ((t.Assembly != typeof(Component).Assembly && !f.IsPublic) || t == typeof(MonoBehaviour)) continue;
                    object v = f.GetValue(this);
                    if (v is System.Array a) v = a.Clone();
                    else if (v is System.Collections.IList && v.GetType().IsGenericType) v = System.Activator.CreateInstance(v.GetType(), v);
                    f.SetValue(c, v);
                }
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls neither OnEnable nor OnDisable as Unity does.
        /// </summary>
        public bool enabled = true;
    }
}
