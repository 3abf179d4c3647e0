/*
 * Drives the main menu: one of six items is highlighted, laid out in two columns of three, and the
 * arrow keys move that highlight by swapping each item's plain and selected textures. Return or a
 * mouse click opens the chosen entry. Update reads input once per frame and sends it to one of
 * three modes: the not-available popup, the quit popup or the free menu. Opening a submenu spawns
 * its prefab in place and destroys this menu object. Multiplayer and Quit only raise a popup,
 * whose flag takes all input until the popup is hidden.
 */
using UnityEngine;

public class MenuManagerMain : MonoBehaviour
{
    /// <summary>
    /// Set by every Move method and cleared by Update once _movingTimer passes _movingTime.
    /// </summary>
    private bool _moving;
    private float _movingTime = 0.1f;
    private float _movingTimer;
    /// <summary>
    /// These flags mirror whether each popup is active; Update checks the not-available flag first,
    /// so if both were set only that popup would take input.
    /// </summary>
    private bool _confirmQuitShown;
	private bool _confirmNotAvailableShown;
    /// <summary>
    /// Holds one of the six item references; the Move methods compare it by reference and the
    /// Return handler compares it by name.
    /// </summary>
    private GameObject _selectedMenuObject;
    private bool _demoMode = true;

    [SerializeField] private Camera _menuCamera;
    [SerializeField] private GameObject _optionsMenuPrefab;
    [SerializeField] private GameObject _creditsMenuPrefab;
    [SerializeField] private GameObject _videoMenuPrefab;
    [SerializeField] private GameObject _raceSessionMenuPrefab;
    [SerializeField] private GameObject _howToPlayMenuPrefab;
    /// <summary>
    /// _confirmQuit and _confirmNotAvailable are popup roots that the Show and Hide methods switch
    /// on and off together with their children.
    /// </summary>
    [SerializeField] private GameObject _confirmQuit;
    [SerializeField] private GameObject _confirmNotAvailable;
    [SerializeField] private GameObject _faceBook;
    /// <summary>
    /// The grid is _raceSession, _multiPlayer and _howToPlay in one column and _options, _credits
    /// and _quit in the other, paired row by row for left and right moves.
    /// </summary>
    [SerializeField] private GameObject _raceSession;
    [SerializeField] private GameObject _howToPlay;
    [SerializeField] private GameObject _multiPlayer;
    [SerializeField] private GameObject _options;
    [SerializeField] private GameObject _credits;
    [SerializeField] private GameObject _quit;
    [SerializeField] private AudioClip _audioMove;
    [SerializeField] private AudioClip _audioSelect;

    private void Awake()
    {
        // 1.77777777 is 16/9, which forces a widescreen aspect on the menu camera whatever the
        // window shape.
        _menuCamera.aspect = 1.77777777f;
    }

    private void Start()
    {
        // Set again here; Start runs after every Awake has finished.
        _menuCamera.aspect = 1.77777777f;

        // The menu begins with Race Session highlighted; no texture is changed here.
        _selectedMenuObject = _raceSession;
    }

    private void OnEnable()
    {
        // Both popups start hidden each time the object is enabled, which also clears their flags,
        // so Update begins in free menu mode.
        HideConfirmNotAvailable();
        HideConfirmQuit();
    }
	
    // Update is called once per frame
    private void Update ()
    {
        // Counts frame time while a move is flagged and clears the flag once more than _movingTime
        // has passed, for example after seven frames of 1/60 s, about 0.117 s.
        if (_moving)
        {
            _movingTimer += Time.deltaTime;
            if (_movingTimer > _movingTime)
            {
                _moving = false;
                _movingTimer = 0.0f;
            }
        }
        // The not-available popup is modal: while it is shown, only Escape, Return or a click on
        // its OK checkbox or text closes it, and no menu input is read.
        if (_confirmNotAvailableShown)
        {
            if (Input.GetKeyUp(KeyCode.Escape) ||
                Input.GetKeyUp(KeyCode.Return))
            {
                HideConfirmNotAvailable();
            }

            if (Input.GetMouseButtonDown(0))
            {
                var clickedObject = Utils.GetClickedMenuItem(_menuCamera);
                // A click that hits no menu item gives a null name, which matches none of the
                // comparisons below.
                var name = clickedObject == null ? null : clickedObject.name;

                if (name == "Main_Popup_NA_Checkbox_Ok"|| name == "Main_Popup_NA_Text_Ok")
                {
                    HideConfirmNotAvailable();
                }
            }
        }
        else if (_confirmQuitShown)
        {
            // In the quit popup Escape cancels and Return quits; the two keys are checked
            // separately, so releasing both in one frame hides the popup and still quits.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                HideConfirmQuit();
            }
            if (Input.GetKeyUp(KeyCode.Return))
            {
                QuitGame();
            }

            if (Input.GetMouseButtonDown(0))
            {
                var clickedObject = Utils.GetClickedMenuItem(_menuCamera);
                var name = clickedObject == null ? null : clickedObject.name;

                if (name == "Main_Popup_Quit_Text_Cancel" || name == "Main_Popup_Quit_Checkbox_Cancel")
                {
                    HideConfirmQuit();
                }
                if (name == "Main_Popup_Quit_Text_Ok" || name == "Main_Popup_Quit_Checkbox_Ok")
                {
                    QuitGame();
                }
            }
        }
        else 
        {
            // ESC to quit game
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // From the free menu Escape quits at once, without the confirmation popup that the
                // Quit item raises.
                QuitGame();
            }

            // Keyboard Down
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
	            MoveDownItem();
            }
            // Keyboard Up
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
	            MoveUpItem();
            }
            // Keyboard Left
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
	            MoveLeftItem();
            }
            // Keyboard Right
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
	            MoveRightItem();
            }


            // Mouse
            if (Input.GetMouseButtonDown(0))
			{
				// Clicks dispatch on the hit object's name, so the item GameObjects must keep
				// these exact names; Facebook_Like opens a web page without playing the select
				// sound.
				var clickedObject = Utils.GetClickedMenuItem(_menuCamera);
				var name = clickedObject == null ? null : clickedObject.name;
                switch (name)
                {
                        case "Race_Session": ShowQuickRaceMenu();break;
                        case "Multiplayer": ShowMultiplayerMenu();break;
                        case "How_To_Play": ShowHowToPlayMenu();break;
                        case "Options": ShowOptionsMenu();break;
                        case "Credits": ShowCreditsMenu();break;
                        case "Quit": ShowConfirmQuit();break;
                        case "Facebook_Like": Application.OpenURL("https://www.facebook.com/pages/Example-Studio/000000000000000");break;
                }
			}

            // Return
            if (Input.GetKeyUp(KeyCode.Return))
            {
	            // Each Show method plays the select sound itself; the quit confirmation does not, so
	            // it is played here for Quit alone.
	            if (_selectedMenuObject == _quit) ActivateItem();
                // These are separate ifs, but only one name can match, so each press runs one
                // action.
                if (_selectedMenuObject.name == "Race_Session") ShowQuickRaceMenu();
                if (_selectedMenuObject.name == "Multiplayer") ShowMultiplayerMenu();
                if (_selectedMenuObject.name == "How_To_Play") ShowHowToPlayMenu();
                if (_selectedMenuObject.name == "Options") ShowOptionsMenu();
                if (_selectedMenuObject.name == "Credits") ShowCreditsMenu();
                if (_selectedMenuObject.name == "Quit") ShowConfirmQuit();
            }
        }
    }

    private void ShowHowToPlayMenu()
    {
        ActivateItem();
        // The next menu is spawned at this object's position, turned 180 degrees about the
        // vertical axis, and this menu is destroyed; Destroy takes effect after the current
        // frame's update, so the rest of this Update still runs.
        Instantiate(_howToPlayMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

    private void ShowMultiplayerMenu()
    {
        ActivateItem();
        // In demo mode Multiplayer plays the select sound and raises the not-available popup,
        // which moves Update into that popup's branch from the next frame on.
        if (_demoMode)
        {
            ShowConfirmNotAvailable();
        }
    }
    

    private void ShowQuickRaceMenu()
    {
        ActivateItem();
        Instantiate(_raceSessionMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

	private void ShowOptionsMenu()
	{
		ActivateItem();
		Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
		Destroy(gameObject);
	}

	private void ShowCreditsMenu()
	{
		ActivateItem();
		Instantiate(_creditsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
		Destroy(gameObject);
	}

    private void ShowConfirmNotAvailable()
    {
        _confirmNotAvailableShown = true;
        // SetActiveRecursively activates or deactivates the popup together with all of its
        // children.
        _confirmNotAvailable.SetActiveRecursively(true);
    }

    private void HideConfirmNotAvailable()
    {
        _confirmNotAvailableShown = false;
        _confirmNotAvailable.SetActiveRecursively(false);

    }

    private void ShowConfirmQuit()
    {
        _confirmQuitShown = true;
        // Only sets the flag and shows the popup; nothing is spawned or destroyed, so the menu
        // stays in place behind it.
        _confirmQuit.SetActiveRecursively(true);
    }


	  private void HideConfirmQuit()
	  {
	      _confirmQuitShown = false;
	      _confirmQuit.SetActiveRecursively(false);
      }

    //===================================================================
	// Misc Functions
	//===================================================================

	private void ActivateItem()
	{
		// SoundManager.Instance is read on each call, so a SoundManager must exist whenever an
		// item is activated.
		SoundManager.Instance.PlaySoundFX(_audioSelect);
	}

	private void QuitGame()
	{
        // The menu mode is written to PlayerPrefs before Application.Quit, which does nothing when
        // the game runs inside the editor.
        PlayerPrefs.SetString("menumode", "intro");

        Application.Quit();
	}

	/// <summary>
	/// Down steps through the six items in column order (race session, multiplayer, how to play,
	/// options, credits, quit) and wraps from quit back to race session. Each step gives the old
	/// item its plain texture and the new one its _select texture, both loaded from Resources under
	/// Menu/.
	/// </summary>
	void MoveDownItem()
	{
		_moving = true;
		SoundManager.Instance.PlaySoundFX(_audioMove);

		if (_selectedMenuObject == _raceSession)
		{
			_selectedMenuObject = _multiPlayer;
			
            _raceSession.renderer.material.mainTexture = Resources.Load("Menu/racesession") as Texture2D;
            _multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiplayer_select") as Texture2D;
		}
		else if (_selectedMenuObject == _multiPlayer)
		{
			_selectedMenuObject = _howToPlay;
			
            _multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiPlayer") as Texture2D;
            _howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay_select") as Texture2D;
        }
        else if (_selectedMenuObject == _howToPlay)
		{
			_selectedMenuObject = _options;
			
            _howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay") as Texture2D;
            _options.renderer.material.mainTexture = Resources.Load("Menu/options_select") as Texture2D;
        }
        else if (_selectedMenuObject == _options)
		{
			_selectedMenuObject = _credits;
			
            _options.renderer.material.mainTexture = Resources.Load("Menu/options") as Texture2D;
            _credits.renderer.material.mainTexture = Resources.Load("Menu/credits_select") as Texture2D;
        }
        else if (_selectedMenuObject == _credits)
        {
            _selectedMenuObject = _quit;
			
            _credits.renderer.material.mainTexture = Resources.Load("Menu/credits") as Texture2D;
			_quit.renderer.material.mainTexture = Resources.Load("Menu/quit_select") as Texture2D;
        }
        else if (_selectedMenuObject == _quit)
		{
			_selectedMenuObject = _raceSession;
            _quit.renderer.material.mainTexture = Resources.Load("Menu/quit") as Texture2D;
            _raceSession.renderer.material.mainTexture = Resources.Load("Menu/racesession_select") as Texture2D;
        }
    }
    /// <summary>
    /// Up walks the same cycle backwards, so from race session it wraps to quit.
    /// </summary>
    void MoveUpItem()
		{
			_moving = true;
			SoundManager.Instance.PlaySoundFX(_audioMove);

			if (_selectedMenuObject == _raceSession)
			{
				_selectedMenuObject = _quit;
		        _raceSession.renderer.material.mainTexture = Resources.Load("Menu/racesession") as Texture2D;
				_quit.renderer.material.mainTexture = Resources.Load("Menu/quit_select") as Texture2D;
      }
			else if (_selectedMenuObject == _multiPlayer)
			{
				_selectedMenuObject = _raceSession;
	      _multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiplayer") as Texture2D;
		    _raceSession.renderer.material.mainTexture = Resources.Load("Menu/raceSession_select") as Texture2D;
    }
			else if (_selectedMenuObject == _howToPlay)
			{
				_selectedMenuObject = _multiPlayer;
				_howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay") as Texture2D;
        _multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiplayer_select") as Texture2D;
    }
			else if (_selectedMenuObject == _options)
			{
				_selectedMenuObject = _howToPlay;
	      _options.renderer.material.mainTexture = Resources.Load("Menu/options") as Texture2D;
        _howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay_select") as Texture2D;
      }
			else if (_selectedMenuObject == _credits)
			{
				_selectedMenuObject = _options;
	      _credits.renderer.material.mainTexture = Resources.Load("Menu/credits") as Texture2D;
        _options.renderer.material.mainTexture = Resources.Load("Menu/options_select") as Texture2D;
      }
			else if (_selectedMenuObject == _quit)
			{
				_selectedMenuObject = _credits;
        _quit.renderer.material.mainTexture = Resources.Load("Menu/quit") as Texture2D;
        _credits.renderer.material.mainTexture = Resources.Load("Menu/credits_select") as Texture2D;
      }
		}

		/// <summary>
		/// Left moves from the second column to the same row of the first: options to race session,
		/// credits to multiplayer, quit to how to play. From the first column only the sound plays
		/// and the move flag is set.
		/// </summary>
		void MoveLeftItem()
		{
			_moving = true;
			SoundManager.Instance.PlaySoundFX(_audioMove);

			if (_selectedMenuObject == _options)
			{
				_selectedMenuObject = _raceSession;

				_options.renderer.material.mainTexture = Resources.Load("Menu/options") as Texture2D;
				_raceSession.renderer.material.mainTexture = Resources.Load("Menu/raceSession_select") as Texture2D;
			}
			else if (_selectedMenuObject == _credits)
			{
				_selectedMenuObject = _multiPlayer;

				_credits.renderer.material.mainTexture = Resources.Load("Menu/credits") as Texture2D;
				_multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiPlayer_select") as Texture2D;
			}
			else if (_selectedMenuObject == _quit)
			{
				_selectedMenuObject = _howToPlay;

				_quit.renderer.material.mainTexture = Resources.Load("Menu/quit") as Texture2D;
				_howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay_select") as Texture2D;
			}
		}

		/// <summary>
		/// Right mirrors MoveLeftItem, moving from the first column to the second, and leaves the
		/// selection unchanged from options, credits or quit.
		/// </summary>
		void MoveRightItem()
		{
			_moving = true;
			SoundManager.Instance.PlaySoundFX(_audioMove);

			if (_selectedMenuObject == _raceSession)
			{
				_selectedMenuObject = _options;

			    _raceSession.renderer.material.mainTexture = Resources.Load("Menu/racesession") as Texture2D;
				_options.renderer.material.mainTexture = Resources.Load("Menu/options_select") as Texture2D;
			}
			else if (_selectedMenuObject == _multiPlayer)
			{
				_selectedMenuObject = _credits;

				_multiPlayer.renderer.material.mainTexture = Resources.Load("Menu/multiplayer") as Texture2D;
				_credits.renderer.material.mainTexture = Resources.Load("Menu/credits_select") as Texture2D;
			}
			else if (_selectedMenuObject == _howToPlay)
			{
				_selectedMenuObject = _quit;
				_howToPlay.renderer.material.mainTexture = Resources.Load("Menu/howtoplay") as Texture2D;
				_quit.renderer.material.mainTexture = Resources.Load("Menu/quit_select") as Texture2D;
			}
		}
}
