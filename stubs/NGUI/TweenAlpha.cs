// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from * (1f - factor) + to * factor;
    }
}
