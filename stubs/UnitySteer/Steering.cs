// Stand-in for UnitySteer's steering base: a behaviour that names where its vehicle should go.
using UnityEngine;

public abstract class Steering : MonoBehaviour
{
    /// <summary>The point to head for from the given position, or null when there is none.</summary>
    public abstract Transform Goal(Vector3 from);
}
