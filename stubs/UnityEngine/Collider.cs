// Stand-in for Unity's Collider: what a click or another body can touch.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody != null) return t.rigidbody;
                return null;
            }
        }
    }
}
