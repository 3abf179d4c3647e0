// Stand-in for Unity's GUI: draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
