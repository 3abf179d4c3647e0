using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs one race of the session in level TrackBase: puts the session's trucks on the grid, counts
/// down on the light rig, pauses, follows the player's truck with the camera, and at the finish
/// records results and winnings, sets the podium cups and moves on to the shop or the menu.
/// </summary>
public class GameManagerMTR : MonoBehaviour
{
    public static GameManagerMTR Instance { get; private set; }

    [SerializeField] private TimeOfTheDay _timeOfDay;
    [SerializeField] private GameObject _monsterTruckPrefab;
    [SerializeField] private Transform[] _gridPositions;
    [SerializeField] private Transform _waypoints;
    [SerializeField] private GarageManager[] _garages;
    [SerializeField] private LightRigController _lightRig;
    [SerializeField] private MechanicCup[] _cups;
    [SerializeField] private LightQuality[] _lightQualities;
    [SerializeField] private GameObject[] _crowd;
    [SerializeField] private GameObject[] _water;
    [SerializeField] private GameObject _pauseMenuPrefab;
    [SerializeField] private int[] _prizeMoney = { 5000, 3000, 2000, 1500, 1000, 800, 600, 400, 200 };
    [SerializeField] private float _countdownSeconds = 3f;
    [SerializeField] private float _cameraDistanceClose = 6f;
    [SerializeField] private float _cameraDistanceNormal = 10f;
    [SerializeField] private float _cameraDistanceFar = 15f;

    private string _sessionId;
    private int _raceNumber;
    private int _numberOfRaces;
    private int _numberOfLaps;
    private float _cameraDistance;
    private List<MonsterTruck> _trucks = new List<MonsterTruck>();

    public TimeOfTheDay TimeOfDay { get { return _timeOfDay; } }
    public GameObject LocalClientTruck { get; private set; }
    public RaceStatus RaceStatus { get; private set; }
    public bool Paused { get; private set; }
    public Transform Waypoints { get { return _waypoints; } }
    public float AISpeedFactor { get; private set; }

    private void Awake()
    {
        Instance = this;
        PlayerPrefs.SetString("gamestate", "game");
        _sessionId = PlayerPrefs.GetString("currentsessionid");
        _raceNumber = Database.GetSessionRaceNumber(_sessionId);
        _numberOfRaces = Database.GetSessionNumberOfRaces(_sessionId);
        _numberOfLaps = Convert.ToInt32(PlayerPrefs.GetString("quickrace_numberoflaps"));
        AISpeedFactor = DifficultySpeedFactor(PlayerPrefs.GetString("quickrace_difficulty"));
        // Before any Start: GarageManager.Start compares its colour with the local truck's.
        SpawnTrucks();
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    private static float DifficultySpeedFactor(string difficulty)
    {
        if (difficulty == "Medium") return 0.8f;
        if (difficulty == "Hard") return 0.9f;
        if (difficulty == "Extreme") return 1f;
        return 0.7f;
    }

    private void SpawnTrucks()
    {
        List<TruckSessionData> trucks = Database.GetTrucksBySessionRandom(_sessionId);
        for (int i = 0; i < trucks.Count; i++)
        {
            TruckSessionData data = trucks[i];
            GameObject truck = Instantiate(_monsterTruckPrefab, _gridPositions[i].position, _gridPositions[i].rotation) as GameObject;
            MonsterTruck monsterTruck = truck.GetComponent<MonsterTruck>();
            monsterTruck.SetColor(data.TruckColor);
            monsterTruck.AIControlled = data.PlayerType == "AI";
            monsterTruck.ApplyUpgrades(Database.GetTruckSessionUpgradeItems(data.TruckColor, _sessionId));
            if (data.PlayerType == "Human") LocalClientTruck = truck;
            _garages[i].SetColor(data.TruckColor);
            _trucks.Add(monsterTruck);
        }
    }

    private void Start()
    {
        InitialiseEnvironment();
        SetCameraDistance(PlayerPrefs.GetString("cameradistance"));
        SoundManager.Instance.PlayRandomSong();
        RaceStatus = RaceStatus.RaceCountdown;
        StartCoroutine(Countdown());
    }

    private IEnumerator Countdown()
    {
        yield return new WaitForSeconds(_countdownSeconds);
        _lightRig.SetGreen();
        RaceStatus = RaceStatus.RaceStarted;
    }

    private void Update()
    {
        if (RaceStatus != RaceStatus.RaceStarted) return;
        if (!Paused && (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonDown("Joystick Start")))
        {
            Pause();
        }
        if (_trucks.Any(t => t.LapsDone >= _numberOfLaps))
        {
            FinishRace();
        }
    }

    private void LateUpdate()
    {
        Camera camera = Camera.main;
        if (camera == null || LocalClientTruck == null) return;
        Transform truck = LocalClientTruck.transform;
        camera.transform.position = truck.position - truck.forward * _cameraDistance + Vector3.up * (_cameraDistance / 3);
        camera.transform.LookAt(truck);
    }

    private void Pause()
    {
        Paused = true;
        Time.timeScale = 0;
        SoundManager.Instance.PauseMusic();
        foreach (MonsterTruck truck in _trucks) truck.GetComponent<TruckSoundController>().Mute();
        Transform camera = Camera.main.transform;
        Instantiate(_pauseMenuPrefab, camera.position + camera.forward * 2, camera.rotation);
    }

    public void UnPause()
    {
        Paused = false;
        Time.timeScale = 1;
        SoundManager.Instance.UnPauseMusic();
        foreach (MonsterTruck truck in _trucks) truck.GetComponent<TruckSoundController>().UnMute();
    }

    private void FinishRace()
    {
        RaceStatus = RaceStatus.RaceFinished;
        List<MonsterTruck> ranked = _trucks.OrderByDescending(t => t.LapProgressTotalScore).ToList();
        for (int i = 0; i < ranked.Count; i++)
        {
            MonsterTruck truck = ranked[i];
            int money = i < _prizeMoney.Length ? _prizeMoney[i] : 0;
            Database.AddRaceResult(new RaceResult(truck, truck.GetColor(), _sessionId, _raceNumber, truck.LapProgressTotalScore, i + 1, money, truck.BestLapTimeMilliseconds));
            Database.AddDriverMoneyFromRaceWinnings(truck.GetColor(), _sessionId, money);
            if (i < _cups.Length) _cups[i].SetRacePositionAndColor(truck.GetColor(), i + 1);
            truck.GetComponent<TruckSoundController>().TurnOffEngines();
        }
        Database.IncreaseSessionRaceNumber(_sessionId, _raceNumber);
        StartCoroutine(LeaveRace());
    }

    private IEnumerator LeaveRace()
    {
        yield return new WaitForSeconds(5f);
        if (_raceNumber < _numberOfRaces)
        {
            Application.LoadLevel("Shop");
        }
        else
        {
            PlayerPrefs.SetString("menumode", "menu");
            Application.LoadLevel(0);
        }
    }

    public void SetCameraDistance(string distance)
    {
        if (distance == "close") _cameraDistance = _cameraDistanceClose;
        else if (distance == "far") _cameraDistance = _cameraDistanceFar;
        else _cameraDistance = _cameraDistanceNormal;
    }

    public void InitialiseEnvironment()
    {
        foreach (GameObject crowd in _crowd) crowd.active = PlayerPrefs.GetString("crowd") == "True";
        foreach (GameObject water in _water) water.active = PlayerPrefs.GetString("water") == "True";
        foreach (LightQuality lightQuality in _lightQualities) lightQuality.SetLightQuality();
    }
}
