// Stand-in for Unity's ContactPoint.
namespace UnityEngine
{
    public struct ContactPoint
    {
    }
}
