using System.Collections;
using UnityEngine;

/// <summary>
/// A number or word that rises from the monster and fades out, then hides itself.
/// </summary>
public class NormalDamageEffect : MonoBehaviour
{
    public UILabel mLabel;
    public float mShowTime = 0.8f;
    public float mRiseHeight = 80f;

    void Awake()
    {
        if (mLabel == null)
        {
            mLabel = gameObject.AddComponent<UILabel>();
        }
    }

    /// <summary>
    /// randomPosFlag scatters the number around the parent instead of starting at its centre.
    /// </summary>
    public void DamageEffectPlay(Transform parent, int damage, bool randomPosFlag = true)
    {
        Play(parent, string.Format("{0:#,##0}", damage), randomPosFlag);
    }

    public void IMSIEffectPlay(Transform parent, string text, Color color, bool randomPosFlag = false)
    {
        mLabel.color = color;
        Play(parent, text, randomPosFlag);
    }

    void Play(Transform parent, string text, bool randomPosFlag)
    {
        gameObject.SetActive(true);
        transform.parent = parent;
        transform.localScale = Vector3.one;
        mLabel.text = text;

        Vector3 start = randomPosFlag ? new Vector3(Random.Range(-50f, 50f), Random.Range(0f, 60f)) : Vector3.zero;
        StopAllCoroutines();
        StartCoroutine(Rise(start));
    }

    IEnumerator Rise(Vector3 start)
    {
        float time = 0f;
        while (time < mShowTime)
        {
            float factor = time / mShowTime;
            transform.localPosition = start + new Vector3(0f, mRiseHeight * factor);
            mLabel.alpha = 1f - factor;
            time += Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
