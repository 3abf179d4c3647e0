// Stand-in for Unity's RaycastHit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
    }
}
