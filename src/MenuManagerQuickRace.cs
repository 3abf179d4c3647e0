/*
 * Drives a quick-race options screen where the player picks a number of races, laps per race and a
 * difficulty, then either starts the race or returns to the main menu. Each option is a fixed list
 * of strings. Its current value is read from PlayerPrefs in Awake, stepped along the list by arrow
 * keys or by clicks on arrow objects, and shown by swapping in a material named after the value.
 * Update polls the keyboard and mouse every frame, with a short timer that spaces out keyboard
 * moves, and keeps the selected row tinted red. Starting a race shows a loading prefab, fades the
 * music, saves the choices to PlayerPrefs and loads the TruckSelection scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManagerQuickRace : MonoBehaviour   {

    [SerializeField]
    private Camera _menuCamera;

    [SerializeField]
    private GameObject _menuQuickRace;

    [SerializeField]
    private GameObject _menuMain;

    /// <summary>
    /// The three *Value objects display the current option value through their material, which the
    /// Set*Material methods replace whole rather than recolour.
    /// </summary>
    [SerializeField]
    private GameObject _numberOfRacesValue;

    [SerializeField]
    private GameObject _numberOfLapsValue;

    [SerializeField]
    private GameObject _difficultyValue;

    /// <summary>
    /// The five row objects _numberOfRaces, _numberOfLaps, _difficulty, _race and _back form the
    /// keyboard selection order, from top to bottom.
    /// </summary>
    [SerializeField]
    private GameObject _numberOfRaces;

    [SerializeField]
    private GameObject _numberOfLaps;

    [SerializeField]
    private GameObject _difficulty;

    [SerializeField]
    private GameObject _race;

    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private AudioClip _audioMove;

    [SerializeField]
    private AudioClip _audioSelect;

    [SerializeField]
    private GameObject _mainMenuPrefab;

    [SerializeField]
    private GameObject _loadingMenuPrefab;

    /// <summary>
    /// Seconds that must pass after a keyboard move before the next one is accepted; Update counts
    /// _movingTimer up to this value while _moving is set.
    /// </summary>
    private float _movingTime = 0.10F;
    private List<string> _numberOfRacesList;
    private List<string> _numberOfLapsList;
    private List<string> _difficultyList;

    private string _currentNumberOfRaces;
    private string _currentNumberOfLaps;
    private string _currentDifficulty;
    /// <summary>
    /// Materials of clicked items, each of which FadeToWhite eases from red back to white every
    /// frame.
    /// </summary>
    private List<Material> _fadingMaterials;
    private bool _moving;
    private float _movingTimer;
    private bool _musicFading;

    /// <summary>
    /// Always one of the five row objects; the selected row is the one tinted red.
    /// </summary>
    private GameObject _selectedMenuObject;
    private MenuManager _mainMenuManager;

    private void Awake()
    {
        // Forces the camera to a fixed width-to-height ratio of about 1.78, whatever the window
        // size.
        _menuCamera.aspect = 368.0F / 207.0F;
        _fadingMaterials = new List<Material>();
        InitialiseNumberOfRaces();
        InitialiseNumberOfLaps();
        InitialiseDifficulty();
        // Starting on the top row and calling MoveUpItem keeps the selection there, but it also
        // tints the row red, plays the move sound and sets _moving, so input in the first 0.1 s is
        // ignored.
        _selectedMenuObject = _numberOfRaces;
        MoveUpItem();
    }

    void OnEnable()
    {
        // Awake runs before the first OnEnable and leaves Back white, so this branch only fires on
        // a later re-enable while Back was the selected row. It moves the selection back to the
        // top row.
        if (this._back.renderer.material.color == Color.red)
        {
            ResetMaterials();
            this._numberOfRaces.renderer.material.color = Color.red;
            this._selectedMenuObject = _numberOfRaces;
            MoveUpItem();
        }
    }

    // Use this for initialization
    void Start()
    {
        // The main menu's manager is looked up on the same camera once the object starts, after
        // Awake and OnEnable have already run.
        this._mainMenuManager = _menuCamera.GetComponent<MenuManager>();    
    }

    /// <summary>
    /// Whitens Back and the three option rows but not Race. Race is whitened by the move methods,
    /// which whiten the old selection before they call this.
    /// </summary>
    private void ResetMaterials()
    {
        _numberOfRaces.renderer.material.SetColor("_Color", Color.white);
        _numberOfLaps.renderer.material.SetColor("_Color", Color.white);
        _difficulty.renderer.material.SetColor("_Color", Color.white);
        _back.renderer.material.SetColor("_Color", Color.white);
    }

    /// <summary>
    /// Steps the selection one row down in the order Races, Laps, Difficulty, Race, Back. Back has
    /// no branch, so it stays selected; for example, pressing down on Back keeps Back red but still
    /// plays the sound.
    /// </summary>
    private void MoveDownItem()
    {
        this._moving = true;
        SoundManager.Instance.PlaySoundFX(this._audioMove);
        this._selectedMenuObject.renderer.material.color = Color.white;
        if (this._selectedMenuObject == this._numberOfRaces)
            this._selectedMenuObject = this._numberOfLaps;
        else if (this._selectedMenuObject == this._numberOfLaps)
            this._selectedMenuObject = this._difficulty;
        else if (this._selectedMenuObject == this._difficulty)
            this._selectedMenuObject = this._race;
        else if (this._selectedMenuObject == this._race)
            this._selectedMenuObject = this._back;
        this.ResetMaterials();
        this._selectedMenuObject.renderer.material.color = Color.red;
    }

    /// <summary>
    /// Mirror of MoveDownItem: the top row maps to itself, so moving up from Races leaves it
    /// selected.
    /// </summary>
    private void MoveUpItem()
    {
        this._moving = true;
        SoundManager.Instance.PlaySoundFX(this._audioMove);
        this._selectedMenuObject.renderer.material.color = Color.white;
        if (this._selectedMenuObject == this._numberOfRaces)
            this._selectedMenuObject = this._numberOfRaces;
        else if (this._selectedMenuObject == this._numberOfLaps)
            this._selectedMenuObject = this._numberOfRaces;
        else if (this._selectedMenuObject == this._difficulty)
            this._selectedMenuObject = this._numberOfLaps;
        else if (this._selectedMenuObject == this._race)
            this._selectedMenuObject = this._difficulty;
        else if (this._selectedMenuObject == this._back)
            this._selectedMenuObject = this._race;
        this.ResetMaterials();
        this._selectedMenuObject.renderer.material.color = Color.red;
    }

    #region NumberOfRaces
    private void InitialiseNumberOfRaces()
    {
        this._numberOfRacesList = new List<string>();
        this._numberOfRacesList.Add("1");
        this._numberOfRacesList.Add("2");
        this._numberOfRacesList.Add("3");
        this._numberOfRacesList.Add("4");
        this._numberOfRacesList.Add("5");
        this._numberOfRacesList.Add("6");
        this._numberOfRacesList.Add("7");
        this._numberOfRacesList.Add("8");
        this._numberOfRacesList.Add("9");
        // A key that has never been saved reads back as an empty string. In that case the default
        // of "3" is stored right away, so later reads find a value.
        if (PlayerPrefs.GetString("quickrace_numberofraces") == string.Empty)
        {
            this._currentNumberOfRaces = "3";
            PlayerPrefs.SetString("quickrace_numberofraces", this._currentNumberOfRaces);
        }
        else
            this._currentNumberOfRaces = PlayerPrefs.GetString("quickrace_numberofraces");
        this.SetNumberOfRacesMaterial();
    }

    private void InitialiseNumberOfLaps()
    {
        this._numberOfLapsList = new List<string>();
        this._numberOfLapsList.Add("4");
        this._numberOfLapsList.Add("5");
        this._numberOfLapsList.Add("6");
        this._numberOfLapsList.Add("7");
        this._numberOfLapsList.Add("8");
        this._numberOfLapsList.Add("9");
        if (PlayerPrefs.GetString("quickrace_numberoflaps") == string.Empty)
        {
            // The default of "4" is the first entry, so a fresh install starts at the lowest lap
            // count.
            this._currentNumberOfLaps = "4";
            PlayerPrefs.SetString("quickrace_numberoflaps", this._currentNumberOfLaps);
        }
        else
            this._currentNumberOfLaps = PlayerPrefs.GetString("quickrace_numberoflaps");
        this.SetNumberOfLapsMaterial();
    }

    private void InitialiseDifficulty()
    {
        this._difficultyList = new List<string>();
        // The material lookup below builds its resource path directly from these words, so any new
        // entry needs a material with the same name.
        this._difficultyList.Add("Easy");
        this._difficultyList.Add("Medium");
        this._difficultyList.Add("Hard");
        this._difficultyList.Add("Extreme");
        if (PlayerPrefs.GetString("quickrace_difficulty") == string.Empty)
        {
            this._currentDifficulty = "Easy";
            PlayerPrefs.SetString("quickrace_difficulty", this._currentDifficulty);
        }
        else
            this._currentDifficulty = PlayerPrefs.GetString("quickrace_difficulty");
        this.SetDifficultyMaterial();
    }

    private void PreviousNumberOfRaces()
    {
        string baseString;
        int index;
        // The guard on the first entry keeps --index from going below zero. For example, "3" is
        // found at index 2 and becomes "2", while "1" returns early with no change.
        if (this._currentNumberOfRaces == this._numberOfRacesList[0])
            return;
        // Matching uses Contains, which works here because no entry in any list is a substring of
        // another.
        index = this._numberOfRacesList.FindIndex(delegate(string x) { return x.Contains(this._currentNumberOfRaces); });
        baseString = this._numberOfRacesList[--index];
        this._currentNumberOfRaces = baseString;
        SetNumberOfRacesMaterial();
    }

    private void NextNumberOfRaces()
    {
        string baseString;
        int index;
        // The guard on the last entry keeps ++index inside the list. For example, "8" at index 7
        // becomes "9", and "9" returns unchanged.
        if (this._currentNumberOfRaces == this._numberOfRacesList[this._numberOfRacesList.Count - 1])
            return;
        index = this._numberOfRacesList.FindIndex(delegate(string x) { return x.Contains(this._currentNumberOfRaces); });
        baseString = this._numberOfRacesList[++index];
        this._currentNumberOfRaces = baseString;
        SetNumberOfRacesMaterial();
    }

    private void PreviousNumberOfLaps()
    {
        string baseString;
        int index;
        // Same stepping as the races list. For example, laps "5" at index 1 becomes "4", and "4"
        // is the floor.
        if (this._currentNumberOfLaps == this._numberOfLapsList[0])
            return;
        index = this._numberOfLapsList.FindIndex(delegate(string x) { return x.Contains(this._currentNumberOfLaps); });
        baseString = this._numberOfLapsList[--index];
        this._currentNumberOfLaps = baseString;
        SetNumberOfLapsMaterial();
    }

    private void NextNumberOfLaps()
    {
        string baseString;
        int index;
        if (this._currentNumberOfLaps == this._numberOfLapsList[this._numberOfLapsList.Count - 1])
            return;
        index = this._numberOfLapsList.FindIndex(delegate(string x) { return x.Contains(this._currentNumberOfLaps); });
        baseString = this._numberOfLapsList[++index];
        this._currentNumberOfLaps = baseString;
        SetNumberOfLapsMaterial();
    }

    private void PreviousDifficulty()
    {
        string baseString;
        int index;
        if (this._currentDifficulty == this._difficultyList[0])
            return;
        index = this._difficultyList.FindIndex(delegate(string x) { return x.Contains(this._currentDifficulty); });
        baseString = this._difficultyList[--index];
        this._currentDifficulty = baseString;
        SetDifficultyMaterial();
    }

    private void NextDifficulty()
    {
        string baseString;
        int index;
        // For example, "Hard" at index 2 becomes "Extreme", and "Extreme" stays as it is.
        if (this._currentDifficulty == this._difficultyList[this._difficultyList.Count - 1])
            return;
        index = this._difficultyList.FindIndex(delegate(string x) { return x.Contains(this._currentDifficulty); });
        baseString = this._difficultyList[++index];
        this._currentDifficulty = baseString;
        SetDifficultyMaterial();
    }

    private void SetNumberOfRacesMaterial()
    {
        // The value string is also the resource name. For example, races "7" loads the material at
        // Menu/text/materials/7.
        this._numberOfRacesValue.renderer.material = Resources.Load("Menu/text/materials/" + this._currentNumberOfRaces) as Material;
    }

    private void SetNumberOfLapsMaterial()
    {
        this._numberOfLapsValue.renderer.material = Resources.Load("Menu/text/materials/" + this._currentNumberOfLaps) as Material;
    }

    private void SetDifficultyMaterial()
    {
        this._difficultyValue.renderer.material = Resources.Load("Menu/text/materials/" + this._currentDifficulty) as Material;
    }
    #endregion

    void FadeToWhite()
    {
        // Lerp with Time.deltaTime closes a share of the remaining gap equal to the frame time. At
        // 60 fps each frame moves about 1.7% closer to white, so the colour approaches white
        // gradually rather than snapping to it.
        foreach (Material fadingMaterial in this._fadingMaterials)
            fadingMaterial.SetColor("_Color", Color.Lerp(fadingMaterial.color, Color.white, Time.deltaTime));
    }

    // Update is called once per frame
    void Update()
    {
        FadeToWhite();

        // The timer is checked before input is read, so in the frame where it passes 0.10 s a held
        // key can trigger the next move at once. Holding an axis therefore repeats roughly every
        // 0.1 s.
        if (this._moving)
        {
            this._movingTimer += Time.deltaTime;
            if (this._movingTimer > this._movingTime)
            {
                this._moving = false;
                this._movingTimer = 0.0F;
            }
        }

        // Returning right after GoBack stops any further input handling in the frame in which this
        // object is queued for destruction.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBack();
            return;
        }

        // A negative vertical axis moves down the list and a positive one moves up; both are
        // blocked while the move timer runs.
        if (Input.GetAxisRaw("Vertical") < 0.0F && !this._moving)
            MoveDownItem();
        else if (Input.GetAxisRaw("Vertical") > 0.0F && !this._moving)
            MoveUpItem();

        // Left steps the selected option to its previous value. The sound and the timer start even
        // when the row is Race or Back, or when the value is already at the start of its list.
        if (Input.GetAxisRaw("Horizontal") < 0.0F && !this._moving)
        {
            this._moving = true;
            SoundManager.Instance.PlaySoundFX(this._audioMove);
            if (this._selectedMenuObject == this._numberOfRaces)
                this.PreviousNumberOfRaces();
            else if (this._selectedMenuObject == this._numberOfLaps)
                this.PreviousNumberOfLaps();
            else if (this._selectedMenuObject == this._difficulty)
                this.PreviousDifficulty();
        }

        if (Input.GetAxisRaw("Horizontal") > 0.0F && !this._moving)
        {
            this._moving = true;
            SoundManager.Instance.PlaySoundFX(this._audioMove);
            if (this._selectedMenuObject == this._numberOfRaces)
                this.NextNumberOfRaces();
            else if (this._selectedMenuObject == this._numberOfLaps)
                this.NextNumberOfLaps();
            else if (this._selectedMenuObject == this._difficulty)
                this.NextDifficulty();
        }

        // A tapped item is tinted red and added to _fadingMaterials, which FadeToWhite eases back to
        // white every frame. The list is not cleared in this class, so it grows by one entry per tap.
        if (Input.GetMouseButtonDown(0))
        {
            // Mouse clicks are not subject to the move timer, and clicking an arrow changes its
            // value without changing the keyboard selection.
            GameObject clickedItem = Utils.GetClickedMenuItem(this._menuCamera);
            if (clickedItem == null)
                return;
            string itemName = (clickedItem == null ? null : clickedItem.name);
            Material currentMaterial = clickedItem.renderer.material;
            currentMaterial.SetColor("_Color", Color.red);
            this._fadingMaterials.Add(currentMaterial);
            SoundManager.Instance.PlaySoundFX(this._audioMove);
            switch (itemName)
            {
                #region numberofraces
                case "QuickRace_ArrowLeft_NumberOfRaces":
                    this.PreviousNumberOfRaces();
                    break;
                case "QuickRace_ArrowRight_NumberOfRaces":
                    this.NextNumberOfRaces();
                    break;
                #endregion

                #region numberoflaps
                case "QuickRace_ArrowLeft_LapsPerRace":
                    this.PreviousNumberOfLaps();
                    break;
                case "QuickRace_ArrowRight_LapsPerRace":
                    this.NextNumberOfLaps();
                    break;
                #endregion

                #region difficulty
                case "QuickRace_ArrowLeft_Difficulty":
                    this.PreviousDifficulty();
                    break;
                case "QuickRace_ArrowRight_Difficulty":
                    this.NextDifficulty();
                    break;
                #endregion

                #region startrace
                // Both the text and the checkbox of the Race row start loading.
                case "QuickRace_Text_Race":
                    StartCoroutine("LoadTruckSelection");
                    break;
                case "QuickRace_Checkbox_Race":
                    StartCoroutine("LoadTruckSelection");
                    break;
                #endregion

                #region back
                case "QuickRace_Checkbox_Back":
                    GoBack();
                    break;
                case "QuickRace_Text_Back":
                    GoBack();
                    break;
                #endregion

                default:
                    break;
            }
        }

        // ActivateItem plays the select sound for every row. Only Race and Back then act; on the
        // option rows, Return does nothing else.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            this.ActivateItem();
            if (this._selectedMenuObject == this._race)
                StartCoroutine("LoadTruckSelection");
            if (this._selectedMenuObject == this._back)
                GoBack();
        }

        // Once LoadTruckSelection sets _musicFading, the music volume moves a frame-time fraction
        // of the way toward zero each frame until the scene changes.
        if (this._musicFading)
            SoundManager.Instance.AudioSourceMusic.volume = Mathf.Lerp(SoundManager.Instance.AudioSourceMusic.volume, 0.0F, Time.deltaTime);
    }

    private void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(this._audioSelect);
    }

    private void GoBack()
    {
        // The main menu is rebuilt at this menu's position, turned 180 degrees about the vertical
        // axis. This object is then destroyed at the end of the frame.
        Instantiate(this._mainMenuPrefab, this.transform.position, Quaternion.AngleAxis(180.0F, Vector3.up));
        // This path writes nothing to PlayerPrefs, so values changed on this screen are kept only
        // if a race is started.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Loads the truck selection screen
    /// </summary>
    private IEnumerator LoadTruckSelection()
    {
        // The loading menu is placed at the world origin with no rotation. This screen stays alive
        // so that Update keeps fading the music during the wait.
        Instantiate(this._loadingMenuPrefab, Vector3.zero, Quaternion.identity);
        this._musicFading = true;

        yield return new WaitForSeconds(2.0F); // wait for sound to fade

        // The chosen values are saved only here, after the fade and just before the scene load,
        // which lets the next scene read them along with the race type and menu mode.
        PlayerPrefs.SetString("quickrace_numberofraces", this._currentNumberOfRaces);
        PlayerPrefs.SetString("quickrace_numberoflaps", this._currentNumberOfLaps);
        PlayerPrefs.SetString("quickrace_difficulty", this._currentDifficulty);
        PlayerPrefs.SetString("CurrentRaceType", "QuickRace");
        PlayerPrefs.SetString("menumode", "menu");
        Application.LoadLevel("TruckSelection");
    }
}
