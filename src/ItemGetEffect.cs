using System.Collections;
using HDDefine;
using UnityEngine;

/// <summary>
/// The icon and count of a reward that the dungeon gives (gold, magic stones, attribute
/// stones); it rises from where it starts and hides itself.
/// </summary>
public class ItemGetEffect : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel CountLabel;
    public float mShowTime = 1.0f;
    public float mRiseHeight = 60f;

    /// <summary>
    /// The attribute picks the stone's icon ("ui_attribute_1" for Fire); it is not read for gold
    /// and magic stones.
    /// </summary>
    public void Play(GiftType type, Vector3 pos, int count, AttributeType attribute)
    {
        switch (type)
        {
            case GiftType.Gold:
                IconSprite.spriteName = "ui_gold";
                break;
            case GiftType.MagicStone:
                IconSprite.spriteName = "ui_magicstone";
                break;
            case GiftType.AttributeStone:
                IconSprite.spriteName = "ui_attribute_" + ((int)attribute + 1);
                break;
        }
        CountLabel.text = string.Format("+{0:#,##0}", count);

        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Rise(pos));
    }

    IEnumerator Rise(Vector3 start)
    {
        float time = 0f;
        while (time < mShowTime)
        {
            transform.localPosition = start + new Vector3(0f, mRiseHeight * time / mShowTime);
            time += Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
