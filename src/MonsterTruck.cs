/*
 * Simulates one race truck. For the player's truck, Drive turns the steer and throttle values into
 * a turn and a forward velocity up to SpeedCap, burning fuel and nitro. For an AI truck, its
 * AutonomousVehicle gets the same cap scaled by the race's AI factor. Each frame TrackProgress
 * counts waypoints and laps against GameManagerMTR's waypoint container, and LapProgressTotalScore
 * turns that count into one number. Entering its own colour's garage trigger stops the truck and
 * spawns mechanics; from BeginReFuelAndRepair until EndRefuelAndRepair, Update refills fuel and
 * health at rates set by the pit-stop time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The truck: speed, steering, fuel, nitro and damage, its place on the track, and the pit stop
/// with its garage's mechanics. The player's truck is driven by TruckController; an AI truck by its
/// AutonomousVehicle along the track's waypoints.
/// </summary>
public class MonsterTruck : MonoBehaviour
{
    /// <summary>
    /// SpeedCap uses a tenth of this, so 200 gives a cap of 20 at full health.
    /// </summary>
    public float _topSpeed = 200f;
    [SerializeField] private float _acceleration = 8f;
    [SerializeField] private float _turnRate = 90f;
    [SerializeField] private float _fuelTankSize = 60f;
    [SerializeField] private float _fuelPerSecond = 0.5f;
    [SerializeField] private float _nitroPerSecond = 1f;
    /// <summary>
    /// Refuel and repair rates are a full tank, or 100 health, per this many seconds, so only an
    /// empty tank takes the whole time.
    /// </summary>
    [SerializeField] private float _pitStopSeconds = 3f;
    /// <summary>
    /// A waypoint counts as passed within this horizontal distance.
    /// </summary>
    [SerializeField] private float _waypointPassDistance = 4f;

    private TruckColor _color;
    private bool _aiControlled;
    private float _steer;
    private float _throttle;
    private float _speed;
    private float _fuel;
    /// <summary>
    /// Makes the low-fuel warning sound once per drop below a fifth of the tank; refuelling back to
    /// a fifth re-arms it.
    /// </summary>
    private bool _lowFuelWarned;
    private int _nitroTankSize;
    private float _nitro;
    private bool _nitroOn;
    private float _health = 100f;
    private float _armour;
    private float _grip;
    /// <summary>
    /// Set only by SetIsInPitsForVehicleSelection; while true, Update does nothing at all.
    /// </summary>
    private bool _parked;
    private List<GameObject> _mechanics = new List<GameObject>();
    private TruckSoundController _sound;

    /// <summary>
    /// Waypoints are children named Waypoint_1 to Waypoint_N, so this index is 1-based.
    /// </summary>
    private int _nextWaypoint = 1;
    /// <summary>
    /// Zero means no waypoint has been passed yet; ResetCar then uses the last waypoint, N.
    /// </summary>
    private int _lastWaypoint;
    private int _passedThisLap;
    private float _lapStartTime;

    public bool AIControlled
    {
        get { return _aiControlled; }
        set
        {
            // Each of the three AI components must be on this object, or GetComponent returns null
            // and the setter throws. Start assigns the path only if this was already true, so
            // setting it later leaves the path unset.
            _aiControlled = value;
            GetComponent<AutonomousVehicle>().enabled = value;
            GetComponent<SteerForPathSimplified>().enabled = value;
            GetComponent<RadarPing>().enabled = value;
        }
    }

    public float FuelTankRemaining { get { return _fuel; } }
    public bool NitrousToStartRace { get; private set; }
    public bool InPitArea { get; private set; }
    public bool Refueling { get; private set; }
    public List<GameObject> Mechanics { get { return _mechanics; } }
    public float Health { get { return _health; } }
    public int LapsDone { get; private set; }
    public int BestLapTimeMilliseconds { get; private set; }

    /// <summary>Laps done times waypoints, plus the waypoints passed in this lap.</summary>
    public int LapProgressTotalScore
    {
        // With 10 waypoints, 2 laps done and 3 waypoints passed this lap, the score is 2 * 10 + 3
        // = 23.
        get { return LapsDone * Waypoints().GetChildCount() + _passedThisLap; }
    }

    private float SpeedCap
    {
        // At top speed 200 and full health the cap is 20. At health 50 it falls to 20 * 0.75 = 15,
        // at health 0 to 10. Nitro multiplies it by 1.5, so 30 at full health.
        get { return _topSpeed / 10 * (_nitroOn ? 1.5f : 1f) * (0.5f + _health / 200f); }
    }

    private void Awake()
    {
        _sound = GetComponent<TruckSoundController>();
        _fuel = _fuelTankSize;
    }

    private void Start()
    {
        if (GameManagerMTR.Instance != null && _aiControlled)
        {
            GetComponent<SteerForPathSimplified>().Path = Waypoints();
        }
    }

    public TruckColor GetColor()
    {
        return _color;
    }

    public void SetColor(TruckColor color)
    {
        _color = color;
        // The material is loaded by the member name, for example "Truck/truck_Red".
        renderer.material = Resources.Load("Truck/truck_" + color) as Material;
    }

    /// <summary>
    /// Applies the equipped upgrades' effects, by the property names that mtr.sql uses.
    /// </summary>
    public void ApplyUpgrades(List<TruckUpgradeItem> items)
    {
        foreach (TruckUpgradeItem item in items)
        {
            ApplyUpgrade(item.Effect1Property, item.Effect1Value);
            ApplyUpgrade(item.Effect2Property, item.Effect2Value);
        }
    }

    private void ApplyUpgrade(string property, int value)
    {
        // Unknown property names are ignored. The first four add to the current value, while both
        // tank sizes replace it and fill the tank. SuspensionRange is in hundredths, so 30 sets
        // 0.3.
        if (property == "TopSpeed") _topSpeed += value;
        else if (property == "Acceleration") _acceleration += value;
        else if (property == "Armour") _armour += value;
        else if (property == "Grip") _grip += value;
        else if (property == "SuspensionRange") SetSuspensionRange(value / 100f);
        else if (property == "FuelTankSize")
        {
            _fuelTankSize = value;
            _fuel = value;
        }
        else if (property == "NitrousTankSize")
        {
            _nitroTankSize = value;
            _nitro = value;
            // Set by any nitrous tank upgrade.
            NitrousToStartRace = true;
        }
    }

    public void UpdateSteer(float steer)
    {
        _steer = steer;
    }

    public void UpdateThrottle(float throttle)
    {
        _throttle = throttle;
    }

    private void Update()
    {
        if (GameManagerMTR.Instance == null || _parked)
        {
            return;
        }
        if (_aiControlled)
        {
            AutonomousVehicle vehicle = GetComponent<AutonomousVehicle>();
            // AI trucks are held in place, with velocity zeroed, until the race has started.
            vehicle.CanMove = GameManagerMTR.Instance.RaceStatus == RaceStatus.RaceStarted;
            vehicle.MaxSpeed = SpeedCap * GameManagerMTR.Instance.AISpeedFactor;
            if (!vehicle.CanMove) rigidbody.velocity = Vector3.zero;
        }
        else
        {
            Drive();
        }
        if (Refueling)
        {
            // With a 60 tank and 3 seconds, fuel rises by 20 per second, so from 30 it is full in
            // 1.5 s; health rises by about 33 per second.
            _fuel = Mathf.MoveTowards(_fuel, _fuelTankSize, _fuelTankSize / _pitStopSeconds * Time.deltaTime);
            _health = Mathf.MoveTowards(_health, 100f, 100f / _pitStopSeconds * Time.deltaTime);
            // Re-arms the warning once fuel is back at a fifth of the tank, 12 of 60.
            if (_fuel >= _fuelTankSize / 5) _lowFuelWarned = false;
        }
        TrackProgress();
    }

    private void Drive()
    {
        // Turning is scaled by Grip (50 gives 1.5 times) and by speed up to 1, so a stopped truck
        // cannot turn.
        transform.Rotate(0, _steer * _turnRate * (1 + _grip / 100) * Mathf.Min(Mathf.Abs(_speed), 1) * Time.deltaTime, 0);
        // Out of fuel, or while refuelling, the target speed is 0 and the truck slows at its
        // acceleration rate.
        float target = _fuel > 0 && !Refueling ? _throttle * SpeedCap : 0;
        // Speed moves at _acceleration units per second; at 8, going from 0 to 20 takes 2.5 s.
        _speed = Mathf.MoveTowards(_speed, target, _acceleration * Time.deltaTime);
        if (_fuel > 0)
        {
            // Burn is proportional to throttle in either direction; at full throttle and 0.5 per
            // second, a 60 tank lasts 120 s.
            _fuel = Mathf.Max(0, _fuel - Mathf.Abs(_throttle) * _fuelPerSecond * Time.deltaTime);
            if (_fuel < _fuelTankSize / 5 && !_lowFuelWarned)
            {
                _lowFuelWarned = true;
                _sound.PlayLowFuelWarning();
            }
        }
        if (_nitroOn)
        {
            _nitro = Mathf.Max(0, _nitro - _nitroPerSecond * Time.deltaTime);
            // Nitro switches itself off when the tank reaches zero, at 1 unit per second by
            // default.
            if (_nitro == 0) TurnOffNitro();
        }
        // Replaces the whole rigidbody velocity each frame, vertical part included.
        rigidbody.velocity = transform.forward * _speed;
    }

    private void TrackProgress()
    {
        Transform waypoints = Waypoints();
        Transform next = waypoints.Find("Waypoint_" + _nextWaypoint);
        Vector3 offset = next.position - transform.position;
        // Height is ignored, so only the horizontal distance to the waypoint counts.
        offset.y = 0;
        // Only the next waypoint is checked, so waypoints must be passed in order.
        if (offset.magnitude > _waypointPassDistance) return;

        if (_nextWaypoint == 1)
        {
            // A lap counts only after all N waypoints were passed since the last arrival at
            // waypoint 1. The very first arrival only starts the lap timer. With 10 waypoints the
            // score goes from 10 to 11 across the line, because the count is reset and then
            // waypoint 1 is counted.
            if (_passedThisLap == waypoints.GetChildCount())
            {
                LapsDone++;
                _passedThisLap = 0;
                int lapTime = (int)((Time.time - _lapStartTime) * 1000);
                // Zero means no lap has been completed yet.
                if (BestLapTimeMilliseconds == 0 || lapTime < BestLapTimeMilliseconds) BestLapTimeMilliseconds = lapTime;
            }
            _lapStartTime = Time.time;
        }
        _passedThisLap++;
        _lastWaypoint = _nextWaypoint;
        // Wraps after the last waypoint: with 10 waypoints, 10 % 10 + 1 = 1.
        _nextWaypoint = _nextWaypoint % waypoints.GetChildCount() + 1;
    }

    private Transform Waypoints()
    {
        return GameManagerMTR.Instance.Waypoints;
    }

    public void TurnOnNitro()
    {
        // Nitro cannot be switched on with an empty tank.
        if (_nitro <= 0) return;
        _nitroOn = true;
        _sound.Nitro(true);
    }

    public void TurnOffNitro()
    {
        _nitroOn = false;
        _sound.Nitro(false);
    }

    /// <summary>
    /// A negative amount is damage, of which the Armour upgrade takes its share.
    /// </summary>
    public void UpdateDamage(float amount)
    {
        // Armour is capped at 100 and reduces only damage: with 25 armour, -20 becomes -15, while
        // repairs (positive amounts) pass unchanged. Health stays within 0 to 100.
        if (amount < 0) amount *= 1 - Mathf.Min(_armour, 100) / 100;
        _health = Mathf.Clamp(_health + amount, 0, 100);
    }

    /// <summary>
    /// Puts the truck back at the last track waypoint it passed, upright and facing the next one.
    /// </summary>
    public void ResetCar(bool stop)
    {
        Transform waypoints = Waypoints();
        int count = waypoints.GetChildCount();
        int last = _lastWaypoint == 0 ? count : _lastWaypoint;
        transform.position = waypoints.Find("Waypoint_" + last).position;
        transform.rotation = Quaternion.identity;
        // Faces the waypoint after the last one, wrapping from N to 1.
        transform.LookAt(waypoints.Find("Waypoint_" + (last % count + 1)));
        if (stop)
        {
            _speed = 0;
            rigidbody.velocity = Vector3.zero;
        }
    }

    public void SetSuspensionRange(float range)
    {
        // Only wheel colliders on this object itself are changed, not those on child objects.
        foreach (WheelCollider wheel in GetComponents<WheelCollider>())
        {
            wheel.suspensionDistance = range;
        }
    }

    public void SetIsInPitsForVehicleSelection()
    {
        InPitArea = true;
        _parked = true;
        rigidbody.isKinematic = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        GarageManager garage = OwnGarage(other);
        // Only a garage zone of this truck's own colour stops it.
        if (garage == null) return;
        InPitArea = true;
        _speed = 0;
        _throttle = 0;
        rigidbody.velocity = Vector3.zero;
        // Spawns one mechanic per numbered container, starting at 1 and stopping at the first
        // missing number; each mechanic gets the waypoint object with the same number.
        for (int i = 1; garage.transform.Find("Garage_SpawnContainer" + i) != null; i++)
        {
            garage.SpawnMechanic(i, garage.transform.Find("Garage_Waypoints" + i), gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (OwnGarage(other) != null) InPitArea = false;
    }

    private GarageManager OwnGarage(Collider zone)
    {
        // A garage zone is an object named Garage_ColliderZone whose parent holds the
        // GarageManager.
        if (zone.name != "Garage_ColliderZone" || zone.transform.parent == null) return null;
        GarageManager garage = zone.transform.parent.GetComponent<GarageManager>();
        return garage != null && garage.TruckColor == _color ? garage : null;
    }

    /// <summary>
    /// Each mechanic calls this on arrival. The first also refills a nitrous tank that is not full
    /// when the driver holds a refill of its size.
    /// </summary>
    public void BeginReFuelAndRepair()
    {
        // Later mechanics return here, so only the first one starts refuelling and takes a nitrous
        // refill.
        if (Refueling) return;
        Refueling = true;
        string sessionId = PlayerPrefs.GetString("currentsessionid");
        // A refill is taken from this session's stock for this colour and tank size only when the
        // tank is installed and not full.
        if (_nitroTankSize > 0 && _nitro < _nitroTankSize && Database.GetDriverNitroRefills(sessionId, _color, _nitroTankSize) > 0)
        {
            Database.RemoveDriverNitroRefill(_color, sessionId, _nitroTankSize);
            _nitro = _nitroTankSize;
        }
    }

    public void EndRefuelAndRepair()
    {
        Refueling = false;
        _sound.PlayRepairPits(false);
        _sound.PlayRepairComplete();
        // Iterates a copy, so removing entries from _mechanics during the loop, as RemoveMechanic
        // does, cannot break the enumeration.
        foreach (GameObject mechanic in _mechanics.ToArray())
        {
            mechanic.GetComponent<MechanicController>().ReturnToGarage();
        }
    }

    public void RemoveMechanic(GameObject mechanic)
    {
        _mechanics.Remove(mechanic);
        Destroy(mechanic);
    }
}
