/*
 * Maps the saved "shadowquality" preference onto the serialized light's shadow mode when the
 * object starts. SetLightQuality is public so it can be applied again after the preference
 * changes.
 */
using UnityEngine;


public class LightQuality : MonoBehaviour
{
    [SerializeField] private Light _light;

    void Start()
    {
        SetLightQuality();
    }

    public void SetLightQuality()
    {
        string shadowQuality = PlayerPrefs.GetString("shadowquality");
        if (shadowQuality == "ultra" || shadowQuality == "high")
        {
            _light.shadows = LightShadows.Soft;
        }
        else if (shadowQuality == "medium")
        {
            _light.shadows = LightShadows.Hard;
        }
        else
        {
            // Any other value, including an unset preference read as an empty string, turns
            // shadows off.
            _light.shadows = LightShadows.None;
        }
    }
}
