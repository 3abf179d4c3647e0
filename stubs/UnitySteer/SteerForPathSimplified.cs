// Stand-in for UnitySteer's SteerForPathSimplified: follows the children Waypoint_1..N of Path in
// order, round and round.
using UnityEngine;

public class SteerForPathSimplified : Steering
{
    public Transform Path;
    private const float ArrivalRadius = 1f;
    private int _next = 1;

    public override Transform Goal(Vector3 from)
    {
        if (Path == null || Path.GetChildCount() == 0) return null;
        Transform waypoint = Path.Find("Waypoint_" + _next);
        if (Vector3.Distance(from, waypoint.position) < ArrivalRadius)
        {
            _next = _next % Path.GetChildCount() + 1;
            waypoint = Path.Find("Waypoint_" + _next);
        }
        return waypoint;
    }
}
