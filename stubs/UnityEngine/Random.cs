// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random source = new System.Random();

        /// <summary>The maximum is left out, as in Unity's integer Range.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }
}
