/*
 * Drives a start light rig between red and green by swapping light materials loaded from
 * Resources. At night it also toggles two ambient objects so only the one matching the lit color
 * is active. Start hides both ambients, shows both light objects and then applies red.
 */
using UnityEngine;


public class LightRigController : MonoBehaviour
{
    [SerializeField] private GameObject _greenLights;
    [SerializeField] private GameObject _greenAmbient;
    [SerializeField] private GameObject _redLights;
    [SerializeField] private GameObject _redAmbient;



    private void Start()
    {
        _greenAmbient.active = false;
        _redAmbient.active = false;
        _greenLights.active = true;
        _redLights.active = true;
        SetRed();
    }

    public void SetGreen()
    {
        // Outside night the ambient objects are not touched, so they keep their current state,
        // which after Start is inactive.
        if (GameManagerMTR.Instance.TimeOfDay == TimeOfTheDay.Night)
        {
            _greenAmbient.active = true;
            _redAmbient.active = false;
        }
        _redLights.renderer.material = Resources.Load("Track/lightrig_redoff") as Material;
        _greenLights.renderer.material = Resources.Load("Track/lightrig_greenon") as Material;
    }

    public void SetRed()
    {
        if (GameManagerMTR.Instance.TimeOfDay == TimeOfTheDay.Night)
        {
            _redAmbient.active = true;
            _greenAmbient.active = false;
        }
        _redLights.renderer.material = Resources.Load("Track/lightrig_redon") as Material;
        _greenLights.renderer.material = Resources.Load("Track/lightrig_greenoff") as Material;
    }
}
