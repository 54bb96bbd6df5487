// Stand-in for Spine's AnimationState: one animation per track, advanced in game time; Complete is raised at the end of each loop.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        readonly Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex)
        {
            mTracks.TryGetValue(trackIndex, out TrackEntry entry);
            return entry;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted with a fixed duration; Spine throws for a name its skeleton
            // data lacks.
            var entry = new TrackEntry(trackIndex, new Animation(animationName, Animation.DefaultDuration), loop);
            mTracks[trackIndex] = entry;
            return entry;
        }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(mTracks.Values))
            {
                if (GetCurrent(entry.TrackIndex) != entry) continue;
                entry.TrackTime += delta * TimeScale * entry.TimeScale;
                while ((entry.Loop || entry.mCompletedLoops == 0) && entry.TrackTime >= entry.Animation.Duration * (entry.mCompletedLoops + 1))
                {
                    entry.mCompletedLoops++;
                    Complete?.Invoke(entry);
                    if (GetCurrent(entry.TrackIndex) != entry) break;
                }
            }
        }
    }
}
