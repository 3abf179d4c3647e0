/*
 * Runs the options screen, keeping one of five items (video, audio, controls, camera distance,
 * back) highlighted in red and acting on arrow keys, Return, Escape and mouse clicks. Choosing
 * video, audio or controls spawns that menu's prefab and destroys this object. Camera distance is
 * one of three named steps saved in PlayerPrefs under "cameradistance"; left and right step
 * through them and, when a GameManagerMTR instance exists, apply the new step in game. The
 * PlayerPrefs "gamestate" string decides both which backdrop shows on wake and whether Back leads
 * to the main menu or the pause menu. Materials that change are tinted red and eased back to white
 * every frame by FadeToWhite.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuManagerOptions : MonoBehaviour
{
	/// <summary>
	/// Ordered from nearest to farthest; Previous and Next step through this index order.
	/// </summary>
	private List<string> _cameraDistanceList = null;
	/// <summary>
	/// Always one of the names in _cameraDistanceList, and also the name of the Resources material
	/// shown as the value.
	/// </summary>
	private string _currentCameraDistance = string.Empty;
    /// <summary>
    /// Keyboard navigation and Return compare this against the serialized item objects by
    /// reference.
    /// </summary>
    private GameObject _selectedMenuObject = null;

    /// <summary>
    /// Reference to the instance of the main menu manager
    /// </summary>
    private MenuManager _mainMenuManager = null;

    [SerializeField]
    private GameObject _pauseMenuPrefab = null;
    [SerializeField]
    private GameObject _videoOptionsMenuPrefab = null;
    [SerializeField]
    private GameObject _audioOptionsMenuPrefab = null;
    [SerializeField]
    private GameObject _controlOptionsMenuPrefab = null;

    [SerializeField]
    private GameObject _background = null;

    [SerializeField]
    private GameObject _menuOptions = null;
    [SerializeField]
    private GameObject _menuMain = null;
    [SerializeField]
    private GameObject _menuPause = null;
	
    [SerializeField]
    private GameObject _menuVideo = null;
    [SerializeField]
    private GameObject _menuAudio = null;
    [SerializeField]
    private GameObject _menuControls = null;
    [SerializeField]
    private GameObject _menuFader = null;

    [SerializeField]
    private Camera _menuCamera = null;


	[SerializeField]
    private GameObject _video = null;
    [SerializeField]
    private GameObject _audio = null;
    [SerializeField]
    private GameObject _controls = null;
    [SerializeField]
    private GameObject _cameraDistance = null;
    [SerializeField]
    private GameObject _cameraDistanceValue = null;
    [SerializeField]
    private GameObject _back = null;

    [SerializeField]
    private AudioClip _audioMove;
    [SerializeField]
    private AudioClip _audioSelect;

    [SerializeField]
    private GameObject _mainMenuPrefab = null;
	
	[SerializeField]
	private Texture2D _cursor = null;


	
    /// <summary>
    /// Materials tinted red that FadeToWhite pulls toward white each frame; entries are only ever
    /// added, never removed.
    /// </summary>
    private List<Material> _fadingMaterials = null;


    private void Awake()
    {
        _fadingMaterials = new List<Material>();

		// Forces a 16:9 aspect (16/9 = 1.7777778) whatever the window's shape.
		_menuCamera.aspect = 1.7777778f;

        // Video is the top item, so MoveUpItem keeps it selected; it still whitens every item,
        // paints video red and plays the move sound.
        _selectedMenuObject = _video;
        MoveUpItem();

		InitialiseCameraDistances();
		
        // If gamestate is neither "game" nor "menu", the background and fader keep their scene
        // states.
        if (PlayerPrefs.GetString("gamestate") == "game") // in game from the pause screen
        {
            _background.active = false;
            _menuFader.active = true;
        }
        else if (PlayerPrefs.GetString("gamestate") == "menu") // in the main menu
        {
            _background.active = true;
            _menuFader.active = false;
        }
    }

    void Start()
    {
        _mainMenuManager = _menuCamera.GetComponent<MenuManager>();
        _selectedMenuObject = _video;
    }


    public void SetPauseMenu(GameObject pauseMenu)
    {
        
    }

    private void OnEnable()
    {
        // this is a hack to deactivate various options that get turned on when accessed from the game this.
        if (_back.renderer.material.color == Color.red)
        {
            // Awake runs before the first OnEnable and leaves Back white, so this branch only runs
            // on later re-enables where Back was still highlighted.
            ResetMaterials();
            _video.renderer.material.color = Color.red;

            _selectedMenuObject = _video;
            MoveUpItem();
        }
    }

	
	private void InitialiseCameraDistances()
	{
		_cameraDistanceList = new List<string>();
		_cameraDistanceList.Add("close");
		_cameraDistanceList.Add("normal");
		_cameraDistanceList.Add("far");
		
		// An unset key reads back as an empty string, so the first run stores "normal" as the
		// default.
		if(PlayerPrefs.GetString("cameradistance") == string.Empty)
		{
			_currentCameraDistance = "normal";
			PlayerPrefs.SetString("cameradistance", _currentCameraDistance);
		}
		else
			_currentCameraDistance = PlayerPrefs.GetString("cameradistance");
		
		// Passing true skips the red tint and fade, so the saved value appears without a flash.
		SetCameraDistanceMaterial(true);
	}
	
	/// <summary>
	/// The material is loaded from Resources by the distance name, e.g. "far" loads
	/// Menu/text/materials/far. On a change, the new material is then tinted red and queued to fade
	/// back to white.
	/// </summary>
	private void SetCameraDistanceMaterial(bool initialising)
	{
		_cameraDistanceValue.renderer.material = Resources.Load("Menu/text/materials/"+_currentCameraDistance) as Material;
		
		
		if(!initialising)
		{
			_cameraDistanceValue.renderer.material.SetColor("_Color", Color.red);
			_fadingMaterials.Add(_cameraDistanceValue.renderer.material);
		}
	}
	
	private void PreviousCameraDistance()
	{
		// Stops at "close"; going past it would make the index -1 and the list lookup would throw.
		if(_currentCameraDistance == _cameraDistanceList[0]) // is first item
			return;
			
		// get index of previous camera distance
		int previousIndex = _cameraDistanceList.FindIndex(x => x.Contains(_currentCameraDistance));
		previousIndex--;
		string previousCameraDistance = _cameraDistanceList[previousIndex];
		
		_currentCameraDistance = previousCameraDistance;
		
		// Without a game manager instance the new distance is only kept in the field until GoBack
		// saves it.
		if(GameManagerMTR.Instance != null) // we are in game from the paused menu
			GameManagerMTR.Instance.SetCameraDistance(_currentCameraDistance);
			
		SetCameraDistanceMaterial(false);
	}
	
	private void NextCameraDistance()
	{
		// Stops at "far", so nextIndex never goes past Count-1.
		if(_currentCameraDistance == _cameraDistanceList[_cameraDistanceList.Count-1]) // are last item
			return;
			
		// get index of next camera distance
		int nextIndex = _cameraDistanceList.FindIndex(x => x.Contains(_currentCameraDistance));
		// For example, "close" is at 0, so the next step is 1, "normal".
		nextIndex++;
		string nextCameraDistance = _cameraDistanceList[nextIndex];
		
		_currentCameraDistance = nextCameraDistance;
		
		if(GameManagerMTR.Instance != null) // we are in game from the paused menu
			GameManagerMTR.Instance.SetCameraDistance(_currentCameraDistance);
		
		SetCameraDistanceMaterial(false);
	}
	
	
    /// <summary>
    /// The distance is saved first, so it is stored whichever menu follows; with any other
    /// gamestate value the options menu stays open.
    /// </summary>
    private void GoBack()
    {
		// set the player prefs
		PlayerPrefs.SetString("cameradistance",_currentCameraDistance);
		
        if (PlayerPrefs.GetString("gamestate") == "menu") // in the main menu
        {
            ShowMainMenu();
            Destroy(gameObject);
        }
        else if (PlayerPrefs.GetString("gamestate") == "game") // in game from the pause screen
        {
            ShowPauseMenu();
            Destroy(gameObject);
        }
    }
	
	
    private void ShowMainMenu()
    {
        // Every menu prefab here is spawned at this object's position, turned 180 degrees about
        // the vertical axis.
        Instantiate(_mainMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up));
        Destroy(gameObject);
    }
	
	
    /// <summary>
    /// Lerp with Time.deltaTime as t moves each color a frame-rate-scaled fraction of the remaining
    /// gap, about 1.7% per frame at 60 fps, so red eases gradually toward white.
    /// </summary>
    private void FadeToWhite()
    {
        if (_fadingMaterials == null)
            return;

        foreach (Material material in _fadingMaterials)
        {
            material.SetColor("_Color", Color.Lerp(material.color, Color.white, Time.deltaTime));
        }
    }
	
	
    private void ResetMaterials()
    {
        // Whitens every item, including the camera distance value.
        _video.renderer.material.SetColor("_Color", Color.white);
        _audio.renderer.material.SetColor("_Color", Color.white);
        _controls.renderer.material.SetColor("_Color", Color.white);
        _cameraDistance.renderer.material.SetColor("_Color", Color.white);
        _cameraDistanceValue.renderer.material.SetColor("_Color", Color.white);
		_back.renderer.material.SetColor("_Color", Color.white);
    }

    // Update is called once per frame
    void Update()
    {
        FadeToWhite();

        // Unity defers Destroy to the end of the frame, so the rest of Update still runs this
        // frame after GoBack.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBack();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            MoveDownItem();
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            MoveUpItem();
        }

        // The move sound plays on every left or right press, but the distance changes only when
        // that row is selected.
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
			SoundManager.Instance.PlaySoundFX(_audioMove);
            if (_selectedMenuObject == _cameraDistance)
                PreviousCameraDistance();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
			SoundManager.Instance.PlaySoundFX(_audioMove);
            if (_selectedMenuObject == _cameraDistance)
                NextCameraDistance();
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A click never changes _selectedMenuObject, so a later Return still acts on the
            // keyboard selection.
            GameObject clickedItem = Utils.GetClickedMenuItem(_menuCamera);
            if (clickedItem == null)
                return;

            ResetMaterials();
            Material m = clickedItem.renderer.material;
            m.SetColor("_Color", Color.red);

            // Arrow materials are queued to fade back, and the camera distance label is lit along
            // with them.
            if (m.name.IndexOf("arrow") != -1)
            {
                _fadingMaterials.Add(m);
                _cameraDistance.renderer.material.SetColor("_Color", Color.red);
            }

            string clickedItemName = clickedItem == null ? null : clickedItem.name;
            ActivateItem();

            // Cases match GameObject names in the menu prefab; any other name only gets the
            // highlight and the select sound.
            switch (clickedItemName)
            {
                case "Options_Text_VideoOptions":
                    ShowVideoOptionsMenu();
                    break;
                case "Options_Text_AudioOptions":
                    ShowAudioOptionsMenu();
                    break;
                case "Options_ArrowLeft_CameraDistance":
					PreviousCameraDistance();
                    break;
                case "Options_ArrowRight_CameraDistance":
					NextCameraDistance();
                    break;
                case "Options_Text_Controls":
                    ShowControlOptionsMenu();
                    break;
                case "Options_Text_Back":
                    GoBack();
                    break;
                case "Options_Checkbox_Back":
                    GoBack();
                    break;
                case "Quit":
                    Application.Quit();
                    break;
            }
        }

        // Only one of these checks can match, since the selection is a single object.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            ActivateItem();
            if (_selectedMenuObject == _video)
            {
                ShowVideoOptionsMenu();
            }
            if (_selectedMenuObject == _audio)
            {
                ShowAudioOptionsMenu();
            }
            if (_selectedMenuObject == _controls)
            {
                ShowControlOptionsMenu();
            }
            if (_selectedMenuObject == _back)
            {
                GoBack();
            }
        }
    }
    private void ShowVideoOptionsMenu()
    {
        Instantiate(_videoOptionsMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up));
        Destroy(gameObject);
    }
    private void ShowAudioOptionsMenu()
    {
        Instantiate(_audioOptionsMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up));
        Destroy(gameObject);
    }
    private void ShowControlOptionsMenu()
    {
        Instantiate(_controlOptionsMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up));
        Destroy(gameObject);
    }
    private void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }
    /// <summary>
    /// Steps video, audio, controls, camera distance, back; at back no branch matches, so the
    /// selection stays there. All items are whitened before the new one is painted red.
    /// </summary>
    private void MoveDownItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioMove);
        _selectedMenuObject.renderer.material.color = Color.white;

        if (_selectedMenuObject == _video)
        {
            _selectedMenuObject = _audio;
        }
        else if (_selectedMenuObject == _audio)
        {
            _selectedMenuObject = _controls;
        }
        else if (_selectedMenuObject == _controls)
        {
            _selectedMenuObject = _cameraDistance;
        }
        else if (_selectedMenuObject == _cameraDistance)
        {
            _selectedMenuObject = _back;
        }

        ResetMaterials();
        _selectedMenuObject.renderer.material.color = Color.red;
    }

	/// <summary>
	/// Reverse of MoveDownItem; video is the top and maps to itself.
	/// </summary>
	private void MoveUpItem()
	{
		SoundManager.Instance.PlaySoundFX(_audioMove);
		_selectedMenuObject.renderer.material.color = Color.white;
		
		if (_selectedMenuObject == _video)
        {
			_selectedMenuObject = _video;
        }
        else if (_selectedMenuObject == _audio)
        {
			_selectedMenuObject = _video;
        }
		else if (_selectedMenuObject == _controls)
        {
			_selectedMenuObject = _audio;
        }
        else if (_selectedMenuObject == _cameraDistance)
        {
			_selectedMenuObject = _controls;
        }
        else if (_selectedMenuObject == _back)
        {
			_selectedMenuObject = _cameraDistance;
        }
			
        ResetMaterials();
        _selectedMenuObject.renderer.material.color = Color.red;
	}
	
    /// <summary>
    /// Unlike the other Show methods this does not destroy this object; GoBack does that after
    /// calling it.
    /// </summary>
    private void ShowPauseMenu()
    {
        Instantiate(_pauseMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up));
    }
	
	private void OnGUI()
	{
		// Input.mousePosition counts y from the bottom and GUI rects count from the top, hence
		// Screen.height minus y; the 11 and 5 offsets shift the 48 by 48 image relative to the
		// pointer.
		GUI.DrawTexture(new Rect(Input.mousePosition.x-11, Screen.height - Input.mousePosition.y-5, 48, 48), _cursor);
	}

}
