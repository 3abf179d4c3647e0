// Stand-in for Unity's Ray.
namespace UnityEngine
{
    public struct Ray
    {
    }
}
