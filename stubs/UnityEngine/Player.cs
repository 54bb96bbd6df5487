// The host's entry into the engine stand-in: it keeps the live objects and runs one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        public static bool QuitRequested { get; internal set; }

        public static int FrameCount { get; private set; }

        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            SceneManagement.SceneManager.LoadPending();
            Behaviours.RemoveAll(b => b.mDestroyed);
            MonoBehaviour[] live = Behaviours.ToArray();
            foreach (MonoBehaviour b in live)
                if (Runs(b) && !b.mStarted)
                {
                    b.mStarted = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in live)
                if (Runs(b)) b.Call("Update");
            foreach (MonoBehaviour b in live)
                if (!b.mDestroyed && b.gameObject.activeInHierarchy) b.StepCoroutines();
            foreach (MonoBehaviour b in live)
                if (Runs(b)) b.Call("LateUpdate");
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.mDestroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // A tree that the host built as a prefab asset: out of the scene, its root active, its scripts not awoken.
        public static void MakePrefab(GameObject root)
        {
            RemoveTree(root);
            root.mActive = true;
        }

        static void RemoveTree(GameObject root)
        {
            foreach (Transform child in root.transform.mChildren) RemoveTree(child.gameObject);
            Objects.Remove(root);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (!b.mDestroyed) b.Call("OnApplicationQuit");
            QuitRequested = true;
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) go.DestroyObject();
            Objects.Clear();
            Behaviours.Clear();
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }
    }
}
