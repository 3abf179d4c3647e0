// Stand-in for Unity's Texture2D: a blank image known by its name.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
