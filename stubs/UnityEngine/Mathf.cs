// Stand-in for UnityEngine.Mathf and UnityEngine.Random (int ranges exclude the maximum, float ranges include it).
namespace UnityEngine
{
    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }

        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random sRandom = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }

        public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) return v;
                }
            }
        }
    }
}
