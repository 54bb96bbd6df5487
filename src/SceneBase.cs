using UnityEngine;

/// <summary>
/// The base of a scene's script: Unity's messages run the scene's own steps.
/// </summary>
public abstract class SceneBase : MonoBehaviour
{
    void Awake()
    {
        AwakeInitialize();
    }

    void OnEnable()
    {
        EnableProcess();
    }

    void Start()
    {
        Initialize();
    }

    void Update()
    {
        Process();
    }

    void LateUpdate()
    {
        LateProcess();
    }

    void OnDisable()
    {
        DisableProcess();
    }

    protected abstract void AwakeInitialize();

    protected abstract void EnableProcess();

    protected abstract void Initialize();

    protected abstract void Process();

    protected abstract void LateProcess();

    protected abstract void DisableProcess();
}
