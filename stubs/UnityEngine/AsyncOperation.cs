// Stand-in for UnityEngine.AsyncOperation: a scene load in progress that a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : CustomYieldInstruction
    {
        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }

        public float progress { get { return isDone ? 1f : 0.9f; } }

        public override bool keepWaiting { get { return !isDone; } }
    }
}
