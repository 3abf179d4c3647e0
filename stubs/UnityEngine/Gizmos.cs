// Stand-in for Unity's Gizmos: the spheres asked for are kept, not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        internal static readonly List<Vector3> spheres = new List<Vector3>();

        public static void DrawSphere(Vector3 center, float radius)
        {
            spheres.Add(center);
        }
    }
}
