using UnityEngine;


public class LightQuality : MonoBehaviour
{
    [SerializeField] private Light _light;

    void Start()
    {
        SetLightQuality();
    }

    /// <summary>
    /// Any other value, including an empty or unset preference, turns shadows off.
    /// </summary>
    public void SetLightQuality()
    {
        string ss = PlayerPrefs.GetString("shadowquality");
        if (ss == "ultra" || ss == "high")
        {
            _light.shadows = LightShadows.Soft;
        }
        else if (ss == "medium")
        {
            _light.shadows = LightShadows.Hard;
        }
        else
        {
            _light.shadows = LightShadows.None;
        }
    }
}
