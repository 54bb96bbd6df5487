// Stand-in for Spine's TrackEntry: an animation playing on a track, with its time and speed.
namespace Spine
{
    public class TrackEntry
    {
        internal int mCompletedLoops;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }

        public Animation Animation { get; private set; }

        public bool Loop { get; private set; }

        public float TimeScale { get; set; } = 1f;

        public float TrackTime { get; internal set; }
    }
}
