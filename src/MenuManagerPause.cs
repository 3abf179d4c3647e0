/*
 * Runs the in-game pause menu: three items (resume, options, quit) and a quit confirmation popup.
 * While _confirmQuitShown is set, Update handles only the popup, where Escape or Cancel hides it
 * and Return or Ok quits to scene 0. Otherwise arrow keys move the red highlight, Return or a
 * click activates an item, and Escape or joystick Start/Back resumes through
 * GameManagerMTR.Instance.UnPause and destroys this menu. Choosing options spawns the options
 * prefab in place of this object.
 */
using UnityEngine;

public class MenuManagerPause : MonoBehaviour
{
	
    private GameObject _selectedMenuObject;
    /// <summary>
    /// Switches Update between the popup's input handling and the main list's.
    /// </summary>
    private bool _confirmQuitShown = false;
	
	private bool _moving = false;
	private float _movingTimer = 0;
	private float _movingTime = 1.0f;
	
	
	[SerializeField]
	private Camera _pauseMenuCamera = null;

    private MenuManager _mainMenuManager = null;
	
	
	private GameObject _optionsMenuInstance = null;
	
    [SerializeField]
    private GameObject _optionsMenuPrefab = null;
	
	
	[SerializeField]
	private GameObject _menuResume = null;
	[SerializeField]
	private GameObject _menuOptions = null;
	[SerializeField]
	private GameObject _menuPause = null;
	[SerializeField]
	private GameObject _menuQuit = null;
	[SerializeField]
    private GameObject _confirmQuit = null;
	
    [SerializeField]
    private AudioClip _audioMove = null;
    [SerializeField]
    private AudioClip _audioSelect = null;
	
	[SerializeField]
	private Texture2D _cursor = null;
	
    [SerializeField]
    private GameObject _loadingMenuPrefab = null;
	
	void Awake()
	{
		// Hides the system cursor; OnGUI draws _cursor at the pointer instead.
		Screen.showCursor = false;
		_pauseMenuCamera.aspect = 1.7777778f;
		
        // Resume is the top item, so MoveUpItem keeps it selected while repainting all items and
        // playing the move sound.
        _selectedMenuObject = _menuResume;
        MoveUpItem();

	}
    private void OnEnable()
    {
        _menuResume.renderer.material.color = Color.red;
        // The popup is hidden each time the menu is enabled.
        _confirmQuit.SetActiveRecursively(false);
		
        _selectedMenuObject = _menuResume;
        MoveUpItem();
    }
	
    void Start()
    {
        _selectedMenuObject = _menuResume;
    }
	
    private void ResetMaterials()
    {
        _menuResume.renderer.material.SetColor("_Color", Color.white);
        _menuOptions.renderer.material.SetColor("_Color", Color.white);
        _menuQuit.renderer.material.SetColor("_Color", Color.white);
    }
	
	
	// Update is called once per frame
	void Update()
	{

        if (_confirmQuitShown)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                HideConfirmQuitGame();
            }
            if (Input.GetKeyUp(KeyCode.Return))
            {
                QuitGame();
            }

            if (Input.GetMouseButtonDown(0))
            {
                GameObject clickedItem = Utils.GetClickedMenuItem(_pauseMenuCamera);
                string clickedItemName = clickedItem == null ? null : clickedItem.name;

                if (clickedItemName == "Pause_Popup_Checkbox_Cancel" || clickedItemName == "Pause_Popup_Text_Cancel")
                {
                    HideConfirmQuitGame();
                }
                if (clickedItemName == "Pause_Popup_Checkbox_Ok" || clickedItemName == "Pause_Popup_Text_Ok")
                {
                    QuitGame();
                }

            }

        }
        else
        {
            // Escape resumes only when the popup is closed; with it open, Escape just hides the
            // popup.
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Joystick Start") || Input.GetButtonUp("Joystick Back"))
            {
                ResumeGame();
            }

            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                MoveDownItem();
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                MoveUpItem();
            }



            if (Input.GetMouseButtonDown(0))
            {
                GameObject clickedItem = Utils.GetClickedMenuItem(_pauseMenuCamera);
                if (clickedItem == null)
                    return;

                ResetMaterials();
                Material m = clickedItem.renderer.material;
                m.SetColor("_Color", Color.red);
                // Unlike the options menu, a click moves the selection, so later arrow keys or
                // Return act from the clicked item.
                _selectedMenuObject = clickedItem;

                string clickedItemName = clickedItem == null ? null : clickedItem.name;
                ActivateItem();
                switch (clickedItemName)
                {
                    case "Pause_Text_Resume":
                        ResumeGame();
                        break;
                    case "Pause_Text_Options":
                        ShowOptionsMenu();
                        break;
                    case "Pause_Text_Quit":
                        ShowConfirmQuitGame();
                        break;
                }
            }

            if (Input.GetKeyUp(KeyCode.Return))
            {
                ActivateItem();
                if (_selectedMenuObject == _menuResume)
                {
                    ResumeGame();
                }
                if (_selectedMenuObject == _menuOptions)
                {
                    ShowOptionsMenu();
                }
                if (_selectedMenuObject == _menuQuit)
                {
                    ShowConfirmQuitGame();
                }
            }
        }
	}
    private void ShowConfirmQuitGame()
    {
        // The flag and the popup's active state are always changed together.
        _confirmQuitShown = true;
        _confirmQuit.SetActiveRecursively(true);
    }
    private void HideConfirmQuitGame()
    {
        _confirmQuitShown = false;
        _confirmQuit.SetActiveRecursively(false);
    }
    private void ResumeGame()
    {
        // The game is unpaused before this menu is destroyed.
        GameManagerMTR.Instance.UnPause();
        Destroy(gameObject);
    }
    /// <summary>
    /// The options instance replaces the pause menu while it is open. Its GoBack makes a new pause
    /// menu from its prefab, so this object is destroyed.
    /// </summary>
    private void ShowOptionsMenu()
    {			
		// The options menu sends Back to a fresh pause menu from its own prefab, so this one is
		// not reused.
		_optionsMenuInstance = Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180f, Vector3.up)) as GameObject;
		_menuPause.SetActiveRecursively(false);
		Destroy(gameObject);
    }
    private void HideOptionsMenu()
    {
        _optionsMenuInstance.SetActiveRecursively(false);
        _menuPause.SetActiveRecursively(true);
    }
    private void QuitGame()
    {
        // Stores "menu" under "menumode", shows a loading menu at the origin, unpauses, then loads
        // scene index 0.
        PlayerPrefs.SetString("menumode", "menu");
        Instantiate(_loadingMenuPrefab, Vector3.zero, Quaternion.identity);
        GameManagerMTR.Instance.UnPause();
        Application.LoadLevel(0);
    }
    private void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }
	
    /// <summary>
    /// Steps resume, options, quit; quit maps to itself.
    /// </summary>
    private void MoveDownItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioMove);
        _selectedMenuObject.renderer.material.color = Color.white;

        if (_selectedMenuObject == _menuResume)
        {
            _selectedMenuObject = _menuOptions;
        }
        else if (_selectedMenuObject == _menuOptions)
        {
            _selectedMenuObject = _menuQuit;
        }
        else if (_selectedMenuObject == _menuQuit)
        {
            _selectedMenuObject = _menuQuit;
        }

        ResetMaterials();
        _selectedMenuObject.renderer.material.color = Color.red;
    }
	
	
	/// <summary>
	/// Reverse of MoveDownItem; resume is the top and maps to itself.
	/// </summary>
	private void MoveUpItem()
	{
        SoundManager.Instance.PlaySoundFX(_audioMove);
        _selectedMenuObject.renderer.material.color = Color.white;
		
        if (_selectedMenuObject == _menuResume)
        {
            _selectedMenuObject = _menuResume;
        }
        else if (_selectedMenuObject == _menuOptions)
        {
            _selectedMenuObject = _menuResume;
        }
		else if (_selectedMenuObject == _menuQuit)
        {
            _selectedMenuObject = _menuOptions;
        }
			
        ResetMaterials();
        _selectedMenuObject.renderer.material.color = Color.red;
	}
	
    private void ShowMenu(string menuName)
    {
		
    }
	
	
	private void OnGUI()
	{
		// Same pointer-following cursor as the options menu, with y flipped from input space to
		// GUI space.
		GUI.DrawTexture(new Rect(Input.mousePosition.x-11, Screen.height - Input.mousePosition.y-5, 48, 48), _cursor);
	}
}
