// Stand-in for Unity's AudioClip: a silent clip known by its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
