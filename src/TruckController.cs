/*
 * Turns player input into steering, throttle, nitro, reset and pit-stop calls on the MonsterTruck
 * on the same GameObject. It does nothing for AI-controlled trucks or when no GameManagerMTR
 * exists. Each frame it also records whether the keyboard or the joystick was used last, which
 * decides the throttle axis.
 */
using UnityEngine;

public class TruckController : MonoBehaviour
{
    [SerializeField]
    private MonsterTruck _truck;
    private ControllerType _controllerType;

    private float _axis;

    void Start()
    {
        _truck = gameObject.GetComponent<MonsterTruck>();
    }

    void Update()
    {

        if (GameManagerMTR.Instance == null || _truck.AIControlled)
        {
            return;
        }

        // The last device with a nonzero axis stays chosen until the other is used. The joystick
        // is checked second, so it wins any frame where both move.
        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0)
        {
            _controllerType = ControllerType.Keyboard;
        }

        if (Mathf.Abs(Input.GetAxis("Joystick Triggers")) > 0)
        {
            _controllerType = ControllerType.Joystick;
        }

        // Steering is applied in every race state, while throttle is forced to zero outside
        // RaceStarted.
        _truck.UpdateSteer(Input.GetAxis("Horizontal"));

        if (GameManagerMTR.Instance.RaceStatus == RaceStatus.RaceStarted)
        {
            if (_controllerType == ControllerType.Keyboard)
            {
                _truck.UpdateThrottle(Input.GetAxis("Vertical"));
            }
            else
            {
                _truck.UpdateThrottle(Input.GetAxis("Joystick Triggers"));
            }

            // Nitro stays on from press to release. It only responds when NitrousToStartRace is
            // set and the truck is outside the pit area.
            if (Input.GetButtonDown("Nitro") || Input.GetButtonDown("Joystick Nitro"))
            {
                if (_truck.NitrousToStartRace && !_truck.InPitArea)
                {
                    _truck.TurnOnNitro();
                }
            }
            if (Input.GetButtonUp("Nitro") || Input.GetButtonUp("Joystick Nitro"))
            {
                if (_truck.NitrousToStartRace && !_truck.InPitArea)
                {
                    _truck.TurnOffNitro();
                }
            }

            // One reset a press; a reset requires fuel left and the truck outside the pit area.
            if (Input.GetButtonDown("Reset") || Input.GetButtonDown("Joystick Reset"))
            {
                if (!_truck.InPitArea && _truck.FuelTankRemaining > 0)
                {
                    _truck.ResetCar(true);
                }
            }
            // The keyboard button acts on every frame it is held, and the joystick button only on
            // the frame it is pressed. Either one ends a refuel only while refueling is in
            // progress.
            if (Input.GetButton("End Pitstop") || Input.GetButtonDown("Joystick End Pitstop"))
            {

                if (_truck.Refueling)
                {
                    _truck.EndRefuelAndRepair();
                }
            }
        }
        else
        {
            _truck.UpdateThrottle(0);
        }
    }
}
