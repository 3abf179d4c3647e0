/*
 * Shows the controls screen, where one item returns to a new options menu and the customise item
 * opens a modal "not available" popup. The _confirmNotAvailableShown flag gates input: while it is
 * set, the normal click and Return handlers are skipped. In that state only the popup block at the
 * end of Update runs, and it closes the popup on Escape, on Return, or on a click on either of its
 * OK objects.
 */
using UnityEngine;

public class MenuManagerControlsDemo : MonoBehaviour
{

    private MenuManager _mainMenuManager;

    [SerializeField]
    private GameObject _background;
    [SerializeField]
    private GameObject _menuOptions;
    [SerializeField]
    private GameObject _menuControls;
    [SerializeField]
    private Camera _menuCamera;
    [SerializeField]
    private GameObject _confirmNotAvailable;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private AudioClip _audioMove;
    [SerializeField]
    private AudioClip _audioSelect;
    [SerializeField]
    private GameObject _optionsMenuPrefab;
    [SerializeField]
    private Texture2D _cursor; 

    private GameObject _selectedMenuObject;
    /// <summary>
    /// True while the popup is visible; Show/HideConfirmNotAvailable keep it in step with the
    /// popup's active state.
    /// </summary>
    private bool _confirmNotAvailableShown = false;



    // Use this for initialization
    private void Awake()
    {
        _menuCamera.aspect = 1.7777778f;
        if (PlayerPrefs.GetString("gamestate") == "game")
        {
            _background.active = false;
        }

        _back.renderer.material.SetColor("_Color", Color.red);
        _selectedMenuObject = _back;
    }

    private void Start()
    {
        _mainMenuManager = _menuCamera.GetComponent<MenuManager>();

        _selectedMenuObject = _back;
    }

    private void OnEnable()
    {
        // Every activation starts with the popup hidden and the flag cleared.
        HideConfirmNotAvailable();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape closes an open popup instead of leaving, and the cleared flag also keeps the
            // popup block below from running this frame.
            if (_confirmNotAvailableShown)
            {
                HideConfirmNotAvailable();
            }
            else
            {
                GoBack();
            }
        }

        // Mouse input.
        if (Input.GetMouseButtonDown(0) && !_confirmNotAvailableShown)
        {
            GameObject hitGameObject = Utils.GetClickedMenuItem(_menuCamera);
            if (hitGameObject == null)
                return;

            string name = (hitGameObject == null ? null : hitGameObject.name);
            // The select sound plays for any object that is hit, whether or not its name matches a
            // case.
            ActivateItem();

            switch (name)
            {
                case "Con_Text_Back":
                    GoBack();
                    break;
                case "Con_Checkbox_Back":
                    GoBack();
                    break;
                case "Con_Text_Customise":
                    // Setting the flag makes the Return handler and clicks on the menu behind it
                    // skip until the popup closes.
                    ShowConfirmNotAvailable();
                    break;
            }
        }

        if (Input.GetKeyUp(KeyCode.Return) && !_confirmNotAvailableShown)
        {
            ActivateItem();
            if (_selectedMenuObject == _back)
            {
                GoBack();
            }
        }


        //ConfirmNotAvailable popup.
        if (_confirmNotAvailableShown)
        {
            if ((Input.GetKeyUp(KeyCode.Escape)) || (Input.GetKeyUp(KeyCode.Return)))
            {
                HideConfirmNotAvailable();
            }

            if (Input.GetMouseButtonDown(0))
            {
                GameObject hitGameObject = Utils.GetClickedMenuItem(_menuCamera);

                string name = (hitGameObject == null ? null : hitGameObject.name);
                if (name == "Con_Popup_NA_Checkbox_Ok" || name == "Con_Popup_NA_Text_Ok")
                {
                    HideConfirmNotAvailable();
                }
            }
            return;
        }
    }

    private void ShowConfirmNotAvailable()
    {
        _confirmNotAvailableShown = true;
        // SetActiveRecursively switches the popup's child objects along with the popup itself.
        _confirmNotAvailable.SetActiveRecursively(true);
    }

    private void HideConfirmNotAvailable()
    {
        _confirmNotAvailableShown = false;
        _confirmNotAvailable.SetActiveRecursively(false);
    }

    private void GoBack()
    {
        // Returns without saving anything: a new options menu is spawned here, turned 180° about
        // Y, and this screen is destroyed.
        Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

    private void ShowOptionsMenu()
    {
        Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
    }


    void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }

    void OnGUI()
    {
        // GUI y is flipped from mouse y, so the cursor texture follows the pointer.
        GUI.DrawTexture(new Rect(Input.mousePosition.x - 11, Screen.height - Input.mousePosition.y-5 , 48, 48), _cursor);
    }
}
