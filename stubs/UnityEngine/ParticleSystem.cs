// Stand-in for UnityEngine.ParticleSystem: it keeps its playing state (Play on a playing system goes on, as in Unity) and start colour; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color mStartColor = new Color(1f, 1f, 1f, 1f);

        public bool isPlaying { get; private set; }

        public int playCount { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public Color startColor
        {
            get { return mStartColor; }
            set { mStartColor = value; }
        }

        public void Play()
        {
            if (isPlaying) return;
            isPlaying = true;
            playCount++;
        }

        public void Stop() { isPlaying = false; }

        public struct MainModule
        {
            readonly ParticleSystem mSystem;

            internal MainModule(ParticleSystem system) { mSystem = system; }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(mSystem.mStartColor); }
                set { mSystem.mStartColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public Color colorMin;

            public MinMaxGradient(Color color) { this.color = color; colorMin = color; }

            /// <summary>
            /// With no colorMax, the maximum goes into color; Unity keeps both in a two-colour
            /// mode.
            /// </summary>
            public MinMaxGradient(Color min, Color max) { colorMin = min; color = max; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
