// Stand-in for Unity's Time: Host advances it one fixed frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
        internal static int frameCount { get; set; }
    }
}
