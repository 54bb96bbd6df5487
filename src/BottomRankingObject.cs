using UnityEngine;

/// <summary>
/// One hero's line in the dragon raid's damage ranking: the rank (0 is the top) and the share of
/// the damage in percent.
/// </summary>
public class BottomRankingObject : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel PercentLabel;

    public void Setting(int rankIndex, int percent)
    {
        RankLabel.text = (rankIndex + 1).ToString();
        PercentLabel.text = percent + "%";
    }
}
