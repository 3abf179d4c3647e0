// Stand-in for Unity's BoxCollider: a box about its object's position, not turned.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}
