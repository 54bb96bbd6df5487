// Stand-in for Spine's Animation: a named animation and its duration in seconds.
namespace Spine
{
    public class Animation
    {
        public const float DefaultDuration = 1f;

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public float Duration { get; private set; }
    }
}
