/*
 * Picks the player's truck colour and starts a new session for it. The arrow keys step through the
 * colours. Each step moves the main camera to that colour's display object and shows the driver's
 * name. Return clears the current race type's old session data and creates a new session id from
 * the stored race count. It stores the id and the player's lowercase colour in PlayerPrefs, writes
 * one TruckSessionData row per colour (Human for the chosen one, AI for the rest, all with the
 * same starting money) and loads the Shop level. Escape loads level 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Truck selection: the arrows step through the truck colours and show each driver; Return starts
/// a new session of the chosen race type with the chosen truck as the player's.
/// </summary>
public class MenuManagerTruckSelection : MonoBehaviour
{
    [SerializeField] private Camera _menuCamera;
    [SerializeField] private TextMesh _driverName;
    [SerializeField] private AudioClip _audioMove;
    [SerializeField] private AudioClip _audioSelect;
    [SerializeField] private GameObject _loadingMenuPrefab;
    [SerializeField] private Texture2D _cursor;
    [SerializeField] private int _startingMoney = 5000;

    private TruckColor _selectedColor = TruckColor.Black;

    private void Awake()
    {
        // Fixes the menu camera to a 16:9 aspect whatever the window's shape.
        _menuCamera.aspect = 1.7777778f;
    }

    private void Start()
    {
        ShowSelectedTruck();
    }

    private void Update()
    {
        // The comparisons use the enum's order, Black (0) to Yellow (8), so stepping stops at
        // either end instead of wrapping; Left at Black does nothing.
        if (Input.GetKeyUp(KeyCode.LeftArrow) && _selectedColor > TruckColor.Black)
        {
            _selectedColor--;
            SoundManager.Instance.PlaySoundFX(_audioMove);
            ShowSelectedTruck();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow) && _selectedColor < TruckColor.Yellow)
        {
            _selectedColor++;
            SoundManager.Instance.PlaySoundFX(_audioMove);
            ShowSelectedTruck();
        }
        if (Input.GetKeyUp(KeyCode.Return))
        {
            SoundManager.Instance.PlaySoundFX(_audioSelect);
            StartSession();
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
    }

    private void ShowSelectedTruck()
    {
        // Each colour needs an active object named by the enum member, for example
        // "Transform_LightBlue"; if Find returns null, the next line throws.
        GameObject truckTransform = GameObject.Find("Transform_" + _selectedColor);
        Camera.main.transform.position = truckTransform.transform.position;
        _driverName.text = Database.GetTruckDriverName(_selectedColor.ToString());
    }

    private void StartSession()
    {
        string raceType = PlayerPrefs.GetString("CurrentRaceType");
        Database.DeleteAllSessionData(raceType);
        // The race count is stored as a string and must parse as an integer, or Convert.ToInt32
        // throws before any session is created.
        string sessionId = Database.CreateNewSessionId(raceType, Convert.ToInt32(PlayerPrefs.GetString("quickrace_numberofraces")));
        PlayerPrefs.SetString("currentsessionid", sessionId);
        // For example LightBlue is stored as "lightblue".
        PlayerPrefs.SetString("quickrace_playercolour", _selectedColor.ToString().ToLower());
        // Enum.GetValues gives all nine colours, so every truck, the player's included, gets a
        // session row.
        foreach (TruckColor color in Enum.GetValues(typeof(TruckColor)))
        {
            string playerType = color == _selectedColor ? "Human" : "AI";
            Database.AddTruckSessionData(new TruckSessionData(sessionId, color, playerType, Database.GetTruckDriverName(color.ToString()), _startingMoney, 0, 0));
        }
        Instantiate(_loadingMenuPrefab, Vector3.zero, Quaternion.identity);
        Application.LoadLevel("Shop");
    }

    private void OnGUI()
    {
        // GUI coordinates run from the top while the mouse's y runs from the bottom, hence
        // Screen.height minus y; the small offsets place the 48-pixel cursor texture relative to
        // the pointer.
        GUI.DrawTexture(new Rect(Input.mousePosition.x - 11, Screen.height - Input.mousePosition.y - 5, 48, 48), _cursor);
    }
}
