// Stand-in for Unity's Screen: a window of fixed supported sizes that nothing is drawn in.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool showCursor = true;

        static Screen()
        {
            Reset();
        }

        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 640, height = 480 },
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1920, height = 1080 }
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            SetResolution(1280, 720, false);
            showCursor = true;
        }
    }
}
