/// <summary>
/// The tutorial's state.
/// </summary>
public class TutorialManager
{
    static TutorialManager sInstance;

    public static TutorialManager instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new TutorialManager();
            }
            return sInstance;
        }
    }

    // True while a tutorial step is on screen.
    public bool mTutorialFlag;
}
