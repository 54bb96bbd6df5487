// Stand-in for NGUI's UISprite: an atlas sprite by name, with its fill amount; there is no atlas, so nothing is drawn or measured.
public class UISprite : UIWidget
{
    public string spriteName;
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    // NGUI sizes the widget to the sprite's pixels; without atlas data it leaves the size as it is.
    public void MakePixelPerfect() { }
}
