// Stand-in for Unity's Collision: the other object, the contacts and how fast they met.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }
}
