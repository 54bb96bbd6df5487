using UnityEngine;

/// <summary>
/// The game's label. SetText fills the label's pattern (mFormat) with the given values, or joins
/// them with "/" when it has none, so a progress label shows "3/5". ForceText shows the text as
/// given, whatever the pattern.
/// </summary>
public class HDLabel : UILabel
{
    public string mFormat;

    public void SetText(params string[] values)
    {
        if (string.IsNullOrEmpty(mFormat))
        {
            text = string.Join("/", values);
        }
        else
        {
            text = string.Format(mFormat, values);
        }
    }

    public void ForceText(string value)
    {
        text = value;
    }
}
