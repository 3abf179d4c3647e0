// Stand-in for UnitySteer's SteerForTarget: heads for one Transform.
using UnityEngine;

public class SteerForTarget : Steering
{
    public Transform Target;

    public override Transform Goal(Vector3 from)
    {
        return Target;
    }
}
