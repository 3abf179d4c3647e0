/*
 * Moves a mechanic from its garage spawn point along child waypoints named "Waypoint_1" to
 * "Waypoint_N" to a truck, repairs it, then walks the same waypoints back. AssignToTruck must be
 * called after spawning: it caches the truck's components and this object's steering components,
 * and it sets the first target. Update is a small state machine on _running and _returning. While
 * running, it advances the waypoint index, and after four seconds it snaps to the last waypoint.
 * BeginRepair freezes the body and registers with the truck. ReturnToGarage, called from outside,
 * walks the waypoints in reverse to the spawn point, where the mechanic asks the truck to remove
 * it.
 */
using UnityEngine;


/*
 * Mechanic Controller
 * 
 * Animate and move the mechanic depending on monster truck state
 * 
 */

public class MechanicController : MonoBehaviour
{
    [HideInInspector] public GameObject _truck;
    private Transform _spawnPoint;

    //this object will repeatedly change and take number of steeringbehaviours along with it
    //to steer towards the target
    private Transform _target;

    //componetn cache
    private MonsterTruck _monsterTruck;
    private TruckSoundController _truckSoundController;
    //---

    //manages which steering behaviour is assiged
    private SteerForTarget _steerForTarget;
    private SteerForPathSimplifiedMechanic _steerForPathSimplifiedMechanic;
    private AutonomousVehicle _autonomousVehicle;
    private RadarPing _radarPing;
    private Transform _waypointContainer;
    private int _waypointSet;
    private int _wayPointSteps;
    private int _currentWayPointStep;
    //---

    //fsm booleans
    private bool _running;
    private bool _returning;
    private bool _repairing;
    //repairing counter
    private float _repairTimer;
    private float _repairTime = 1f;
    private bool _jumping;
    //jumping counter
    private float _jumpTimer;
    private float _jumpTime = 0.7f;
    private float _runningTimer;
    /// <summary>
    /// Seconds a mechanic may spend running before Update places it on the last waypoint and starts
    /// the repair anyway.
    /// </summary>
    private float _runningTime = 4f;
    //---


    /*
    * Awake
    */
    void Awake()
    {
        // A mechanic starts in the running state; AssignToTruck supplies the target that running
        // steers toward.
        _running = true;
    }

    public void AssignToTruck(Transform spawnPoint, Transform wayPointContainer, GameObject truck)
    {
        _steerForTarget = GetComponent<SteerForTarget>();
        _truck = truck;
        _monsterTruck = _truck.GetComponent<MonsterTruck>();
        _truckSoundController = _truck.GetComponent<TruckSoundController>();
        _autonomousVehicle = gameObject.GetComponent<AutonomousVehicle>();
        _radarPing = gameObject.GetComponent<RadarPing>();
        _waypointContainer = wayPointContainer;
        // The child count N is used as the index of the last waypoint, so the lookups by name rely
        // on the children being named Waypoint_1 to Waypoint_N.
        _wayPointSteps = wayPointContainer.GetChildCount();
        _currentWayPointStep = 1;
        _spawnPoint = spawnPoint;

        //default to the first waypoint
        _steerForTarget.Target = wayPointContainer.transform.Find("Waypoint_1");
        // _target mirrors the steering target, and every place that changes one sets the other
        // with it, because Update measures distances against _target.
        _target = _steerForTarget.Target;

        if (_truck.transform.localEulerAngles.y >= 315f || _truck.transform.localEulerAngles.y <= 135f)
        {
            _waypointSet = 1;
        }
        else
        {
            _waypointSet = 2;
        }
    }

    public void ReturnToGarage()
    {
        // Undoes BeginRepair's freeze. The target is still the last waypoint at this point, so the
        // return walk starts there and counts down.
        _autonomousVehicle.CanMove = true;
        rigidbody.isKinematic = false;
        _returning = true;
    }

    void BeginRepair()
    {
        // Kinematic body plus CanMove false hold the mechanic in place during the repair. Clearing
        // _running stops Update's running branch, so BeginRepair runs only once per trip.
        this.rigidbody.isKinematic = true;
        _autonomousVehicle.CanMove = false;
        _running = false;
        animation.CrossFade("stop");
        animation.CrossFade("fix");
        //send a message to make the trucksound controller play the repair sound
        _truckSoundController.PlayRepairPits(true);
        animation.CrossFade("fixing");
        // The mechanic joins the truck's Mechanics list before the repair starts; on return,
        // RemoveMechanic is asked to take it out again.
        _monsterTruck.Mechanics.Add(this.gameObject);
        _monsterTruck.BeginReFuelAndRepair();
    }


    void Update()
    {
        if (_running)
        {
            animation.CrossFade("run");
            //if the mechanic has reached the monster truck then set a boolean to repair mode!
            transform.LookAt(_target);

            // Example: with _runningTime 4, a mechanic still running after four seconds of
            // accumulated frames is moved straight onto Waypoint_N, the timer resets and the
            // repair begins.
            _runningTimer += Time.deltaTime;
            if (_runningTimer > _runningTime)
            {
                _currentWayPointStep = _wayPointSteps;
                _steerForTarget.Target = _waypointContainer.transform.Find("Waypoint_" + _currentWayPointStep);
                _target = _steerForTarget.Target;
                transform.position = _target.position;
                transform.LookAt(_target.position);
                _runningTimer = 0f;
                BeginRepair();
            }
            else
            {
                // Arrival radius is 0.15 units. The index only advances while below N, so with
                // three waypoints it goes 1, 2, 3 and stops.
                if (Vector3.Distance(transform.position, _target.position) < 0.15f && _currentWayPointStep < _wayPointSteps)
                {
                    _currentWayPointStep++;
                    _steerForTarget.Target = _waypointContainer.transform.Find("Waypoint_" + _currentWayPointStep);
                    _target = _steerForTarget.Target;
                }

                // Reaching the last waypoint starts the repair, which clears _running, so this
                // fires once.
                if (Vector3.Distance(transform.position, _target.position) < 0.15f && _currentWayPointStep == _wayPointSteps)
                {
                    BeginRepair();
                }
            }
        }
        //mechanics travel backwards to the garage
        if (_returning)
        {
            animation.CrossFade("run");
            transform.LookAt(_target);

            // The return path uses a slightly larger 0.2 radius and counts the index down to 1.
            if (Vector3.Distance(transform.position, _target.position) < 0.2f && _currentWayPointStep > 1)
            {
                _currentWayPointStep--;
                _steerForTarget.Target = _waypointContainer.transform.Find("Waypoint_" + _currentWayPointStep);
                _target = _steerForTarget.Target;
            }

            // From Waypoint_1 the final target becomes the spawn point itself.
            if (Vector3.Distance(transform.position, _target.position) < 0.2f && _currentWayPointStep == 1)
            {
                _steerForTarget.Target = _spawnPoint;
                _target = _steerForTarget.Target;
                transform.LookAt(_target);
            }

            // This check uses the spawn point directly, independent of the waypoint index: within
            // 0.3 units the mechanic idles and asks the truck to drop it.
            if (Vector3.Distance(transform.position, _spawnPoint.position) < 0.3f)
            {
                animation.CrossFade("idlewait");
                _monsterTruck.RemoveMechanic(this.gameObject);
            }
        }
    }

}
