/*
 * Shows the credits screen, whose only action is returning. Escape, Return, or a click on either
 * back object replaces it with a new main menu instance, spawned at the same position and turned
 * 180° about the vertical axis.
 */
using UnityEngine;

public class MenuManagerCredits : MonoBehaviour
{

    [SerializeField]
    private GameObject _menuCredits;
    [SerializeField]
    private Camera _menuCamera;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private AudioClip _audioMove;
    [SerializeField]
    private AudioClip _audioSelect;
    [SerializeField]
    private GameObject _mainMenuPrefab;

    private GameObject _selectedMenuObject;



    // Use this for initialization
    private void Awake()
    {
        _menuCamera.aspect = 1.7777778f;
        _back.renderer.material.SetColor("_Color", Color.red);
        // Back is the only item, so Return always goes back.
        _selectedMenuObject = _back;
    }

    private void Start()
    {
        _selectedMenuObject = _back;
    }

    private void GoBack()
    {
        Instantiate(_mainMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBack();
        }

        // Mouse input.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hitGameObject = Utils.GetClickedMenuItem(_menuCamera);
            // A click on nothing ends Update for this frame. A click on any object plays the
            // select sound even if its name matches no case.
            if (hitGameObject == null)
                return;

            string name = (hitGameObject == null ? null : hitGameObject.name);
            ActivateItem();

            switch (name)
            {
                case "Credits_Text_Back":
                    GoBack();
                    break;
                case "Credits_Checkbox_Back":
                    GoBack();
                    break;
            }
        }

        if (Input.GetKeyUp(KeyCode.Return))
        {
            ActivateItem();
            if (_selectedMenuObject == _back)
            {
                GoBack();
            }
        }
    }


    void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }
}
