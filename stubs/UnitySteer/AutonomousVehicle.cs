// Stand-in for UnitySteer's AutonomousVehicle: while it can move, it heads for its first steering's
// goal at MaxSpeed, through its Rigidbody when that is not kinematic, else through its transform.
using UnityEngine;

public class AutonomousVehicle : MonoBehaviour
{
    public bool CanMove = true;
    public float MaxSpeed = 1f;

    private void Update()
    {
        Rigidbody body = rigidbody;
        bool pushed = body != null && !body.isKinematic;
        Transform goal = null;
        if (CanMove)
            foreach (Steering steering in GetComponents<Steering>())
                if (steering.enabled && (goal = steering.Goal(transform.position)) != null) break;
        if (goal == null)
        {
            if (pushed && CanMove) body.velocity = Vector3.zero;
            return;
        }
        Vector3 step = goal.position - transform.position;
        float reach = MaxSpeed * Time.deltaTime;
        if (pushed)
            body.velocity = step.magnitude <= reach && Time.deltaTime > 0f ? step / Time.deltaTime : step.normalized * MaxSpeed;
        else
            transform.position = Vector3.MoveTowards(transform.position, goal.position, reach);
        transform.LookAt(goal.position);
    }
}
