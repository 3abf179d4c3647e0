/*
 * Pages through six how-to-play screens, each made of a pair of child objects of _menuHowToPlay
 * named "HowToPlay_i" and "HowToPlay_i_Text". Only the current pair is active. _currentPageIndex,
 * kept in 1..6, decides which pair is shown and whether the Next and Previous arrow and text pairs
 * are visible; they are hidden at page 6 and page 1 respectively. Keys and clicks call
 * MoveNextItem or MovePreviousItem. Leaving depends on the saved "gamestate": it opens a new main
 * menu in "menu" and a new pause menu in "game".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class MenuManagerHowToPlay : MonoBehaviour
{

    private MenuManager _mainMenuManager;

    [SerializeField]
    private GameObject _mainMenuPrefab;
    [SerializeField]
    private GameObject _pauseMenuPrefab;

    [SerializeField]
    private GameObject _background;
    [SerializeField]
    private GameObject _menuHowToPlay;
    [SerializeField]
    private Camera _menuCamera;
    [SerializeField]
    private GameObject _next;
    [SerializeField]
    private GameObject _previous;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private AudioClip _audioMove;
    [SerializeField]
    private AudioClip _audioSelect;

    /// <summary>
    /// Current page, counted from 1; the move methods keep it between 1 and 6.
    /// </summary>
    private int _currentPageIndex = 1;
    private List<Material> _fadingMaterials;



    // Use this for initialization
    private void Awake()
    {
        _fadingMaterials = new List<Material>();

        _menuCamera.aspect = 1.7777778f;
        // The background is hidden in "game" and shown in "menu"; any other stored state leaves it
        // unchanged.
        if (PlayerPrefs.GetString("gamestate") == "game")
        {
            _background.active = false;
        }
        else if (PlayerPrefs.GetString("gamestate") == "menu")
        {
            _background.active = true;
        }
    }

    // Use this for initialization
    private void Start()
    {
        _mainMenuManager = _menuCamera.GetComponent<MenuManager>();
    }

    /// <summary>
    /// Each activation hides all six pages, then shows page 1 and hides Previous.
    /// </summary>
    private void OnEnable()
    {
        DisablePages();
        SelectFirstPage();
    }

    private void GoBack()
    {
        // With any state other than "menu" or "game", nothing happens and the screen stays open.
        if (PlayerPrefs.GetString("gamestate") == "menu")
        {
            ShowMainMenu();
            Destroy(gameObject);
        }
        else if (PlayerPrefs.GetString("gamestate") == "game")
        {
            ShowPauseMenu();
            Destroy(gameObject);
        }
    }

    private void ShowMainMenu()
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

        // Return advances like the right arrow rather than selecting an item, and Left steps back.
        if ((Input.GetKeyUp(KeyCode.RightArrow)) || (Input.GetKeyUp(KeyCode.Return)))
        {
            MoveNextItem();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            MovePreviousItem();
        }

        // Mouse input.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hitGameObject = Utils.GetClickedMenuItem(_menuCamera);
            // A click on nothing ends Update for this frame; clicks on this screen play no select
            // sound.
            if (hitGameObject == null)
                return;

            string name = (hitGameObject == null ? null : hitGameObject.name);
            switch (name)
            {
                case "HowToPlay_ArrowNext":
                    MoveNextItem();
                    break;
                case "HowToPlay_Text_Next":
                    MoveNextItem();
                    break;
                case "HowToPlay_ArrowPrevious":
                    MovePreviousItem();
                    break;
                case "HowToPlay_Text_Previous":
                    MovePreviousItem();
                    break;
                case "HowToPlay_Text_Back":
                    GoBack();
                    break;
                case "HowToPlay_Checkbox_Back":
                    GoBack();
                    break;
            }
        }
    }


    void DisablePages()
    {
        // Hides both objects of pages 1 to 6. Transform.Find returns null for a missing name, so
        // every page pair must exist under _menuHowToPlay. Each must also carry a Renderer,
        // because activation goes through renderer.gameObject.
        for (int i = 1; i <= 6; i++)
        {
            Transform highlightPageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + i);
            Transform pageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + i + "_Text");
            highlightPageTransform.renderer.gameObject.active = false;
            pageTransform.renderer.gameObject.active = false;
        }
    }

    private void SelectFirstPage()
    {
        Transform highlightPageTransform = _menuHowToPlay.transform.Find("HowToPlay_1");
        Transform pageTransform = _menuHowToPlay.transform.Find("HowToPlay_1_Text");
        highlightPageTransform.renderer.gameObject.active = true;
        pageTransform.renderer.gameObject.active = true;
        DisablePrevious();
    }


    private void MoveNextItem()
    {
        // At the last page the call does nothing, not even the move sound.
        if (_currentPageIndex == 6)
            return;

        DisablePages();
        SoundManager.Instance.PlaySoundFX(_audioMove);

        _currentPageIndex++;
        // Reaching 6 hides Next; any other new page shows both arrows. For example, 1 → 2 makes
        // Previous visible again after SelectFirstPage hid it. At 6, Previous keeps its state,
        // which is visible because pages 2 to 5 always show it.
        if (_currentPageIndex == 6)
        {
            DisableNext();
        }
        else
        {
            EnableNext();
            EnablePrevious();
        }


        Transform highlightPageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + _currentPageIndex);
        Transform pageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + _currentPageIndex + "_Text");
        highlightPageTransform.renderer.gameObject.active = true;
        pageTransform.renderer.gameObject.active = true;
    }

    private void MovePreviousItem()
    {
        // Page 1 is the floor: moving down to it (2 → 1) hides Previous, while moving to any other
        // page shows both arrows.
        if (_currentPageIndex == 1)
            return;

        DisablePages();
        SoundManager.Instance.PlaySoundFX(_audioMove);

        _currentPageIndex--;
        if (_currentPageIndex == 1)
        {
            DisablePrevious();
        }
        else
        {
            EnablePrevious();
            EnableNext();
        }


        Transform highlightPageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + _currentPageIndex);
        Transform pageTransform = _menuHowToPlay.transform.Find("HowToPlay_" + _currentPageIndex + "_Text");
        highlightPageTransform.renderer.gameObject.active = true;
        pageTransform.renderer.gameObject.active = true;
    }


    private void EnablePrevious()
    {
        // Arrow and text of each direction are switched together, so a visible label always has
        // its clickable arrow beside it.
        Transform arrowTransform = _menuHowToPlay.transform.Find("HowToPlay_ArrowPrevious");
        Transform textTransform = _menuHowToPlay.transform.Find("HowToPlay_Text_Previous");
        arrowTransform.renderer.gameObject.active = true;
        textTransform.renderer.gameObject.active = true;
    }

    private void DisablePrevious()
    {
        Transform arrowTransform = _menuHowToPlay.transform.Find("HowToPlay_ArrowPrevious");
        Transform textTransform = _menuHowToPlay.transform.Find("HowToPlay_Text_Previous");
        arrowTransform.renderer.gameObject.active = false;
        textTransform.renderer.gameObject.active = false;
    }

    private void EnableNext()
    {
        Transform arrowTransform = _menuHowToPlay.transform.Find("HowToPlay_ArrowNext");
        Transform textTransform = _menuHowToPlay.transform.Find("HowToPlay_Text_Next");
        arrowTransform.renderer.gameObject.active = true;
        textTransform.renderer.gameObject.active = true;
    }

    private void DisableNext()
    {
        Transform arrowTransform = _menuHowToPlay.transform.Find("HowToPlay_ArrowNext");
        Transform textTransform = _menuHowToPlay.transform.Find("HowToPlay_Text_Next");
        arrowTransform.renderer.gameObject.active = false;
        textTransform.renderer.gameObject.active = false;
    }




    private void ShowPauseMenu()
    {
        Instantiate(_pauseMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
    }
}
