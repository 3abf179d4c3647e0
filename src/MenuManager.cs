/*
 * Runs the startup of the main menu scene. Start applies the saved resolution and quality, then a
 * coroutine waits two seconds, fills default preferences on first run and either plays the intro
 * or shows the main menu. The intro fades the logo material in through _fadingInMaterials, and
 * once its alpha passes 0.9 moves it to _fadingOutMaterials. When it has faded below 0.01, the
 * logo is hidden and PlaySplash shows the splash menu for five seconds before ShowMainMenu
 * instantiates the main menu prefab. The hardware cursor is hidden, and OnGUI draws a texture at
 * the mouse instead while _showCursor is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
    private List<Material> _fadingInMaterials;
    private List<Material> _fadingOutMaterials;
    [SerializeField] private Camera _introCamera;
    [SerializeField] private bool _playingIntro;
    [SerializeField] private GameObject _introMenu;
    [SerializeField] private GameObject _introMenuGraphic;
    private bool _logoFadingOut;
    [SerializeField] private GameObject _splashMenu;
    private bool _splashShown;
    private bool _subMenuShown;
    [SerializeField] private GameObject _mainMenuPrefab;
    [SerializeField] private Texture2D _cursor;
    private bool _showCursor;
    /// <summary>
    /// Keeps Update's intro fading idle until DelayedStart's two-second wait has passed.
    /// </summary>
    private bool _waitingForResolutionPause = true;

    void Awake()
    {
        _fadingInMaterials = new List<Material>();
        _fadingOutMaterials = new List<Material>();
        Screen.showCursor = false;
    }

    /// <summary>
    /// Every value is stored as a string, numbers and booleans included.
    /// </summary>
    private void SetDefaultPlayerPrefs()
    {
        //graphics
        PlayerPrefs.SetString("antitype", "2x");
        PlayerPrefs.SetString("cameradistance", "normal");
        PlayerPrefs.SetString("crowd", "True");
        PlayerPrefs.SetString("qualitypreset", "high");
        PlayerPrefs.SetString("rendertype", "forward");
        PlayerPrefs.SetString("shadowquality", "high");
        PlayerPrefs.SetString("softparticles", "True");
        PlayerPrefs.SetString("ssao", "False");
        PlayerPrefs.SetString("texturefiltering", "True");
        PlayerPrefs.SetString("texturequality", "high");
        PlayerPrefs.SetString("vsync", "True");
        PlayerPrefs.SetString("water", "True");
        //sound
        PlayerPrefs.SetString("musicvolume", "0.6");
        PlayerPrefs.SetString("musicvolumesliderpos", "1");
        PlayerPrefs.SetString("enginesvolume", "0.2");
        PlayerPrefs.SetString("enginesvolumesliderpos", "-3");
        PlayerPrefs.SetString("soundfxvolume", "1");
        PlayerPrefs.SetString("soundfxvolumesliderpos", "5");
        PlayerPrefs.SetString("stadiumvolume", "1");
        PlayerPrefs.SetString("stadiumvolumesliderpos", "5");
    }

    void Start()
    {
		// Resolution and quality are applied before the delay, while defaults are written only
		// afterwards, so on first run SetQuality falls back to "high" by itself.
		SetResolution();
        SetQuality();
        StartCoroutine("DelayedStart");
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(2.0f);
        _waitingForResolutionPause = false;

        // An empty qualitypreset or musicvolume is taken as a first run, and the whole default set
        // is written.
        if (PlayerPrefs.GetString("qualitypreset") == string.Empty || PlayerPrefs.GetString("musicvolume") == string.Empty)
        {
            SetDefaultPlayerPrefs();
        }

        // The intro camera is fixed at a 16:9 aspect, about 1.78, whatever the screen resolution.
        _introCamera.aspect = 16.0f / 9;
        PlayerPrefs.SetString("gamestate", "menu");
        SoundManager.Instance.PlayMenuMusic();
        // An unset menumode becomes "intro"; any other stored value skips straight to the main
        // menu below.
        if (PlayerPrefs.GetString("menumode") == string.Empty)
        {
            PlayerPrefs.SetString("menumode", "intro");
        }

        // The intro needs both the serialized _playingIntro flag and the "intro" menu mode.
        if (_playingIntro && PlayerPrefs.GetString("menumode") == "intro")
        {
            PlayIntro();
        }
        else
        {
            ShowMainMenu();
        }
    }

    private void ShowCursor()
    {
        _showCursor = true;
    }

    private void HideCursor()
    {
        _showCursor = false;
    }

    private void SetQuality()
    {
        //quality
        string qualityPref = PlayerPrefs.GetString("qualitypreset");
        if (qualityPref == string.Empty)
        {
            qualityPref = "high";
        }
        // Preset names map to quality level indices 0 to 3, with expensive changes applied. An
        // unrecognised name leaves the current level unchanged.
        if (qualityPref == "low")
        {
            QualitySettings.SetQualityLevel(0, true);
        }
        else if (qualityPref == "medium")
        {
            QualitySettings.SetQualityLevel(1, true);
        }
        else if (qualityPref == "high")
        {
            QualitySettings.SetQualityLevel(2, true);
        }
        else if (qualityPref == "ultra")
        {
            QualitySettings.SetQualityLevel(3, true);
        }
    }

    public IEnumerator SetNativeResolution()
    {
        // After 0.1 s the last entry of the supported list is used. For example, if that entry is
        // 1920x1080, it is set full screen and saved as "1920_1080".
        yield return new WaitForSeconds(0.1f);
        Resolution[] supportedResolutions = Utils.GetSupportedResolutions();

        Debug.Log("Setting native resolution to : " + supportedResolutions[supportedResolutions.Length - 1].width);

        Screen.SetResolution(supportedResolutions[supportedResolutions.Length - 1].width, supportedResolutions[supportedResolutions.Length - 1].height, true);
        PlayerPrefs.SetString("resolution", supportedResolutions[supportedResolutions.Length - 1].width + "_" + supportedResolutions[supportedResolutions.Length - 1].height);
    }

	/// <summary>
	/// Sets the resolution. If the resolution preference is null (never been played yet) set the resolution to the maximum value of the hardware supported resolutign 
	/// </summary>
	private void SetResolution()
	{
		string resPref = PlayerPrefs.GetString("resolution");
		if (resPref == string.Empty)
		{
			//set max supported resolution
			StartCoroutine("SetNativeResolution");
		}
		else
		{
			// Receives the stored "width_height" string, in the same form SetNativeResolution
			// writes.
			Utils.SetResolution(resPref);
		}
	}

    private void FadeIn()
    {
        foreach (Material material in _fadingInMaterials)
        {
            Color col = material.color;
            // Lerp with t = deltaTime / 2 closes a small fraction of the remaining gap each frame.
            // At 60 fps t is about 0.0083, so alpha climbs from 0 past 0.9 in about 275 frames,
            // roughly 4.6 seconds.
            col.a = Mathf.Lerp(col.a, 1.0f, Time.deltaTime / 2.0f);
            material.SetColor("_Color", col);
        }
    }

    private void FadeOut()
    {
        foreach (Material material in _fadingOutMaterials)
        {
            Color col = material.color;
            // Fade-out uses deltaTime * 2, a factor four larger per frame than the fade-in.
            col.a = Mathf.Lerp(col.a, 0.0f, Time.deltaTime * 2.0f);
            material.SetColor("_Color", col);
        }
    }

    private void PlayIntro()
    {
        HideCursor();
        _introMenu.SetActiveRecursively(true);

        //start the intro menu graphic material as invisible
        Color col = _introMenuGraphic.renderer.material.color;
        // The logo starts fully transparent and is the only material fading in.
        col.a = 0.0f;
        _introMenuGraphic.renderer.material.color = col;
        _fadingInMaterials.Add(_introMenuGraphic.renderer.material);
    }

    IEnumerator PlaySplash()
    {
        //we wait until the intromenugraphic is invisible so we can show the splash menu
        _splashMenu.SetActiveRecursively(true);

        //splashmenu is a 3d menu, its not attached to a camera
        //when it's finished (joint timer with centersplash sprite animation) it calls showmainmenu in here
        _splashShown = true;
        // Because _splashShown was set before this wait, Update cannot start a second PlaySplash
        // during these five seconds. Afterwards ShowMainMenu hides the splash and intro menus.
        yield return new WaitForSeconds(5.0f);
        ShowMainMenu();
    }

    public void ShowMainMenu()
    {
        _introCamera.enabled = false;
        // Setting _splashShown here also keeps a still-fading intro from starting the splash after
        // the main menu is up.
        _splashShown = true;
        _subMenuShown = false;
        ShowCursor();
        _splashMenu.SetActiveRecursively(false);
        _introMenu.SetActiveRecursively(false);

        // The main menu prefab is spawned at this object's position, turned 180 degrees about the
        // vertical axis.
        Instantiate(_mainMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
    }

    void Update()
    {
        if (_playingIntro && PlayerPrefs.GetString("menumode") == "intro" && !_waitingForResolutionPause)
        {
            
            FadeIn();
            FadeOut();

            // Past 0.9 alpha the logo is handed from the fade-in list to the fade-out list.
            if (_introMenuGraphic.renderer.material.color.a > 0.9f)
            {
                _fadingInMaterials.Clear();
                _fadingOutMaterials.Add(_introMenuGraphic.renderer.material);
                _logoFadingOut = true;
            }
            
            // _logoFadingOut separates the faded-out logo from its starting alpha of 0, which is
            // also below 0.01.
            if (_introMenuGraphic.renderer.material.color.a < 0.01f && _logoFadingOut && !_splashShown)
            {
                //disable the graphic reference to the introskybox quad
                _introMenuGraphic.renderer.gameObject.active = false;
                //and kick off a splash screen scene!
                _fadingOutMaterials.Clear();
                StartCoroutine("PlaySplash");                
            }
        }
    }

    /* quits the game and resets the state of the menu */
    private void QuitGame()
    {
        // Resetting menumode makes the next launch play the intro again when _playingIntro allows
        // it.
        PlayerPrefs.SetString("menumode", "intro");
        Application.Quit();
    }

    void OnGUI()
    {
        if (_showCursor)
        {
            // Mouse Y counts from the bottom and GUI Y from the top, so it is flipped. The 48x48
            // texture is drawn 11 pixels left of and 5 pixels above the pointer.
            GUI.DrawTexture(new Rect(Input.mousePosition.x - 11f, Screen.height - Input.mousePosition.y - 5f, 48f, 48f), _cursor);
        }
    }

}
