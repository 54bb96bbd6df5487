using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a weapon that a boss dropped, its icon and name, for a while.
/// </summary>
public class GetItemObject : MonoBehaviour
{
    public UISprite ItemSprite;
    public UILabel NameLabel;
    public float mShowTime = 2.0f;

    public void Setting(UniversalObject item)
    {
        ItemSprite.spriteName = item.SpriteName;
        NameLabel.text = HDTextLanguage.TextManager.instance.GetText(item.UniversalName);

        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideWait());
    }

    IEnumerator HideWait()
    {
        yield return new WaitForSeconds(mShowTime);
        gameObject.SetActive(false);
    }
}
