// Stand-in for Unity's GUI: what is drawn is kept, not shown.
namespace UnityEngine
{
    public static class GUI
    {
        internal static Texture lastTexture;

        public static void DrawTexture(Rect position, Texture image)
        {
            lastTexture = image;
        }
    }
}
