// Stand-in for Unity's PrimitiveType.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Plane
    }
}
