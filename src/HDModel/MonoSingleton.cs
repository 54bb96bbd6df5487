using UnityEngine;

namespace HDModel
{
    /// <summary>
    /// A component of which one copy lives; Instance finds it or creates it on an object kept
    /// across scenes.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<T>();
                }
                if (sInstance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    sInstance = (T)go.AddComponent(typeof(T));
                }
                return sInstance;
            }
        }
    }
}
