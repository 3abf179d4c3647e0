// Stand-in for Unity's Collision: the other object, where they touched and how fast they met.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public Collider collider { get { return gameObject.collider; } }
        public Transform transform { get { return gameObject.transform; } }
    }
}
