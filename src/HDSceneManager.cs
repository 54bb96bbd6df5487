using System.Collections;
using HDDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes by name and holds the touch blocker and the loading indicator. It is kept
/// across scenes; when no scene made one, the first use makes it with both objects hidden.
/// </summary>
public class HDSceneManager : MonoBehaviour
{
    static HDSceneManager sInstance;

    public GameObject TouchBlockingObject;
    public GameObject IndicatorBackground;

    public static HDSceneManager instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("HDSceneManager");
                GameObject block = new GameObject("TouchBlockingObject");
                block.transform.parent = go.transform;
                block.SetActive(false);
                GameObject indicator = new GameObject("IndicatorBackground");
                indicator.transform.parent = go.transform;
                indicator.SetActive(false);

                HDSceneManager manager = go.AddComponent<HDSceneManager>();
                manager.TouchBlockingObject = block;
                manager.IndicatorBackground = indicator;
            }
            return sInstance;
        }
    }

    void Awake()
    {
        if (sInstance != null && sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        sInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Touches stay blocked until the scene is loaded; with indicatorFlag the loading indicator
    /// shows meanwhile.
    /// </summary>
    public void SceneChange(SceneType type, bool indicatorFlag)
    {
        StartCoroutine(SceneLoad(type.ToString(), indicatorFlag));
    }

    IEnumerator SceneLoad(string sceneName, bool indicatorFlag)
    {
        TouchBlockingObject.SetActive(true);
        IndicatorBackground.SetActive(indicatorFlag);

        yield return SceneManager.LoadSceneAsync(sceneName);

        TouchBlockingObject.SetActive(false);
        IndicatorBackground.SetActive(false);
    }
}
