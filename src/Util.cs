using Spine.Unity;
using UnityEngine;

public class Util
{
    static Util sInstance;

    public static Util instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new Util();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Plays the animation on track 0 at the given speed; it replaces the one playing.
    /// </summary>
    public void PlaySpineAnimation(SkeletonAnimation skeletonAnimation, string animationName, bool loop, float speed)
    {
        skeletonAnimation.state.SetAnimation(0, animationName, loop).TimeScale = speed;
    }

    /// <summary>
    /// Sizes the target sprite to its pixels and puts the corner sprite at its top left corner,
    /// inset by the given share of its size.
    /// </summary>
    public static void PerfectRectSetting(UISprite cornerSprite, UISprite targetSprite, float inset)
    {
        targetSprite.MakePixelPerfect();

        Vector3 pos = targetSprite.transform.localPosition;
        cornerSprite.transform.localPosition = new Vector3(pos.x - targetSprite.width * (0.5f - inset),
                                                           pos.y + targetSprite.height * (0.5f - inset),
                                                           pos.z);
    }
}
