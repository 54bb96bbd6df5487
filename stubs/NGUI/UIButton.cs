// Stand-in for NGUI's UIButton: state colours, the normal sprite and the onClick handlers; the host delivers a tap with Tap().
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public Color defaultColor = new Color(1f, 1f, 1f, 1f);
    public Color hover = new Color(1f, 1f, 1f, 1f);
    public Color pressed = new Color(1f, 1f, 1f, 1f);
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(value)) sprite.spriteName = value;
        }
    }

    // What NGUI's OnClick does when UICamera reports a click on this object.
    public bool Tap()
    {
        if (!isEnabled || !enabled || !gameObject.activeInHierarchy) return false;
        EventDelegate.Execute(onClick);
        return true;
    }
}
