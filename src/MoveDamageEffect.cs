using System.Collections;
using UnityEngine;

/// <summary>
/// The number of a double or triple strike: it flies up to the left or the right and fades out,
/// then hides itself.
/// </summary>
public class MoveDamageEffect : MonoBehaviour
{
    public UILabel mLabel;
    public float mShowTime = 0.8f;
    public Vector3 mMove = new Vector3(100f, 80f);

    void Awake()
    {
        if (mLabel == null)
        {
            mLabel = gameObject.AddComponent<UILabel>();
        }
    }

    public void Play(Transform parent, string text, Color color, bool isLeft)
    {
        gameObject.SetActive(true);
        transform.parent = parent;
        transform.localScale = Vector3.one;
        mLabel.text = text;
        mLabel.color = color;

        Vector3 move = isLeft ? new Vector3(-mMove.x, mMove.y) : mMove;
        StopAllCoroutines();
        StartCoroutine(Fly(move));
    }

    IEnumerator Fly(Vector3 move)
    {
        float time = 0f;
        while (time < mShowTime)
        {
            float factor = time / mShowTime;
            transform.localPosition = move * factor;
            mLabel.alpha = 1f - factor;
            time += Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
