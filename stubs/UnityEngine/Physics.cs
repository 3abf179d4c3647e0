// Stand-in for Unity's Physics: a ray from a camera hits the object the host clicked.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            GameObject target = Host.ClickTarget();
            if (target == null) return false;
            hitInfo.collider = target.collider;
            return true;
        }
    }
}
