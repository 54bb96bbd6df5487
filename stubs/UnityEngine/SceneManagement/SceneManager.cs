// Stand-in for UnityEngine.SceneManagement.SceneManager: a load at the next frame drops the objects not kept by DontDestroyOnLoad and runs the builder the host registered for the scene's name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> sPending = new List<KeyValuePair<string, AsyncOperation>>();
        static string sActiveScene = "";

        public static void RegisterBuilder(string sceneName, Action builder) { sBuilders[sceneName] = builder; }

        public static Scene GetActiveScene() { return new Scene(sActiveScene); }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!sBuilders.ContainsKey(sceneName))
            {
                // Unity writes this message as an error log; this stub uses a plain log.
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var operation = new AsyncOperation();
            sPending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        internal static void LoadPending()
        {
            foreach (var pending in sPending.ToArray())
            {
                if (!pending.Value.allowSceneActivation) continue;
                sPending.Remove(pending);
                foreach (GameObject go in Player.Objects.ToArray())
                    if (!go.mKeepOnLoad && go.transform.parent == null && !go.mDestroyed) go.DestroyObject();
                sActiveScene = pending.Key;
                sBuilders[pending.Key]();
                pending.Value.isDone = true;
            }
        }

        internal static void Reset()
        {
            sPending.Clear();
            sActiveScene = "";
        }
    }
}
