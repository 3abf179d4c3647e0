// Stand-in for Unity's WheelCollider: only its suspension distance.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public float suspensionDistance = 0.3f;
    }
}
