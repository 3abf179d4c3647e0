// Stand-in for Unity's Rigidbody: each frame a body that is not kinematic moves by its velocity.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }
}
