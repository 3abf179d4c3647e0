/*
 * Runs the audio settings screen, which has four volume sliders. Each slider's marker object sits
 * on local x from -5 to 5, moving in steps of 1, and a position maps to a volume of (5 + x) / 10.
 * OnEnable places the markers from saved PlayerPrefs strings. Update turns Escape, Return and
 * clicks on named arrow and back objects into slider steps or a return. GoBack saves every
 * slider's position and volume, then replaces this screen with a new options menu instance. Music
 * volume is sent to SoundManager on each step, but the other three reach it only through
 * SaveSettings.
 */
using System;
using UnityEngine;

public class MenuManagerAudio : MonoBehaviour
{
    /// <summary>
    /// Target of the Return key; it is only ever assigned _back, so Return always ends in GoBack.
    /// </summary>
    private GameObject _selectedMenuObject;

    [SerializeField]
    private GameObject _background;
    [SerializeField]
    private GameObject _menuOptions;
    [SerializeField]
    private GameObject _menuAudio;
    [SerializeField]
    private GameObject _sliderMusicVolume;
    [SerializeField]
    private GameObject _sliderEnginesVolume;
    [SerializeField]
    private GameObject _sliderSoundFXVolume;
    [SerializeField]
    private GameObject _sliderStadiumAnnouncerVolume;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private AudioClip _audioSelect;
    [SerializeField]
    private AudioClip _audioMove;
    [SerializeField]
    private Camera _menuCamera;
    [SerializeField]
    private GameObject _optionsMenuPrefab;

    [SerializeField]
    private Texture2D _cursor; 


    // Use this for initialization
    private void Awake()
    {
        // Forces a 16:9 aspect ratio (16 / 9 ≈ 1.7777778) on the menu camera whatever the window's
        // shape.
        _menuCamera.aspect = 1.7777778f;
        // The Back item is tinted red, and it is the only object ever held in _selectedMenuObject.
        _back.renderer.material.SetColor("_Color", Color.red);
        _selectedMenuObject = _back;
        // A stored game state of "game" hides the background object; any other value leaves it as
        // the prefab set it.
        if (PlayerPrefs.GetString("gamestate") == "game")
        {
            _background.active = false;
        }
    }

    /// <summary>
    /// Runs on every activation after Awake, so reopening the screen puts the markers back at the
    /// stored positions. Only x is replaced; y and z keep their prefab values.
    /// </summary>
    private void OnEnable()
    {
        Vector3 musicPos = _sliderMusicVolume.transform.localPosition;
        musicPos.x = GetMusicVolumeSliderPosition();
        _sliderMusicVolume.transform.localPosition = musicPos;

        Vector3 enginesPos = _sliderEnginesVolume.transform.localPosition;
        enginesPos.x = GetEnginesVolumeSliderPosition();
        _sliderEnginesVolume.transform.localPosition = enginesPos;

        Vector3 soundFXPos = _sliderSoundFXVolume.transform.localPosition;
        soundFXPos.x = GetSoundFXVolumeSliderPosition();
        _sliderSoundFXVolume.transform.localPosition = soundFXPos;

        Vector3 stadiumPos = _sliderStadiumAnnouncerVolume.transform.localPosition;
        stadiumPos.x = GetStadiumVolumeSliderPosition();
        _sliderStadiumAnnouncerVolume.transform.localPosition = stadiumPos;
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
            // A click that hits nothing ends Update for this frame, so a Return released in the
            // same frame is not handled.
            if (hitGameObject == null)
                return;

            string name = (hitGameObject == null ? null : hitGameObject.name);
            // Objects with an empty name are ignored, and names not listed below fall through the
            // switch with no effect.
            if (name == string.Empty)
                return;

            switch (name)
            {
                case "Aud_ArrowLeft_MusicVolume":
                    DecreaseMusicVolume();
                    break;
                case "Aud_ArrowRight_MusicVolume":
                    IncreaseMusicVolume();
                    break;
                case "Aud_ArrowLeft_EnginesVolume":
                    DecreaseEnginesVolume();
                    break;
                case "Aud_ArrowRight_EnginesVolume":
                    IncreaseEnginesVolume();
                    break;
                case "Aud_ArrowLeft_SoundFXVolume":
                    DecreaseSoundFXVolume();
                    break;
                case "Aud_ArrowRight_SoundFXVolume":
                    IncreaseSoundFXVolume();
                    break;
                case "Aud_ArrowLeft_StadiumAnnouncerVolume":
                    DecreaseStadiumAnnouncerVolume();
                    break;
                case "Aud_ArrowRight_StadiumAnnouncerVolume":
                    IncreaseStadiumAnnouncerVolume();
                    break;
                case "Options_Text_Back":
                    GoBack();
                    break;
                case "Aud_Text_Back":
                    GoBack();
                    break;
                case "Aud_Checkbox_Back":
                    GoBack();
                    break;
            }
        }

        // Return plays the select sound and, because _selectedMenuObject is always _back, leaves
        // the screen.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            ActivateItem();
            if (_selectedMenuObject == _back)
            {
                GoBack();
            }
        }
    }

    /// <summary>
    /// Moves the music marker one unit right unless it is exactly at 5, then applies the new volume
    /// at once. For example, x going from 2 to 3 gives (5 + 3) / 10 = 0.8. The stop test is an
    /// exact comparison, so it holds the edge only while x keeps whole values.
    /// </summary>
    private void IncreaseMusicVolume()
    {
        Vector3 currentPos = _sliderMusicVolume.transform.localPosition;
        if (currentPos.x == 5.0f)
            return;

        currentPos.x += 1.0f;
        _sliderMusicVolume.transform.localPosition = currentPos;

        SoundManager.Instance.SetMusicVolume((5.0f + currentPos.x) / 10);

        MoveItem();
    }

    /// <summary>
    /// Stops at exactly -5, where the volume is (5 - 5) / 10 = 0.
    /// </summary>
    private void DecreaseMusicVolume()
    {
        Vector3 currentPos = _sliderMusicVolume.transform.localPosition;
        if (currentPos.x == -5.0f)
            return;

        currentPos.x -= 1.0f;
        _sliderMusicVolume.transform.localPosition = currentPos;

        SoundManager.Instance.SetMusicVolume((5.0f + currentPos.x) / 10);

        MoveItem();
    }

    /// <summary>
    /// Only moves the marker and plays the move sound; SaveSettings later turns the marker into a
    /// volume for SoundManager. The sound FX and stadium methods below follow the same pattern.
    /// </summary>
    private void IncreaseEnginesVolume()
    {
        Vector3 currentPos = _sliderEnginesVolume.transform.localPosition;
        if (currentPos.x == 5.0f)
            return;

        currentPos.x += 1.0f;
        _sliderEnginesVolume.transform.localPosition = currentPos;

        MoveItem();
    }

    private void DecreaseEnginesVolume()
    {
        Vector3 currentPos = _sliderEnginesVolume.transform.localPosition;
        if (currentPos.x == -5.0f)
            return;

        currentPos.x -= 1.0f;
        _sliderEnginesVolume.transform.localPosition = currentPos;

        MoveItem();
    }

    private void IncreaseSoundFXVolume()
    {
        Vector3 currentPos = _sliderSoundFXVolume.transform.localPosition;
        if (currentPos.x == 5.0f)
            return;

        currentPos.x += 1.0f;
        _sliderSoundFXVolume.transform.localPosition = currentPos;

        MoveItem();
    }

    private void DecreaseSoundFXVolume()
    {
        Vector3 currentPos = _sliderSoundFXVolume.transform.localPosition;
        if (currentPos.x == -5.0f)
            return;

        currentPos.x -= 1.0f;
        _sliderSoundFXVolume.transform.localPosition = currentPos;

        MoveItem();
    }

    private void IncreaseStadiumAnnouncerVolume()
    {
        Vector3 currentPos = _sliderStadiumAnnouncerVolume.transform.localPosition;
        if (currentPos.x == 5.0f)
            return;

        currentPos.x += 1.0f;
        _sliderStadiumAnnouncerVolume.transform.localPosition = currentPos;

        MoveItem();
    }

    private void DecreaseStadiumAnnouncerVolume()
    {
        Vector3 currentPos = _sliderStadiumAnnouncerVolume.transform.localPosition;
        if (currentPos.x == -5.0f)
            return;

        currentPos.x -= 1.0f;
        _sliderStadiumAnnouncerVolume.transform.localPosition = currentPos;

        MoveItem();
    }


    void ActivateItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }

    /// <summary>
    /// Plays the move clip after a slider step; a step blocked at either end stays silent.
    /// </summary>
    void MoveItem()
    {
        SoundManager.Instance.PlaySoundFX(_audioMove);
    }

    /// <summary>
    /// SaveSettings runs first so the stored values match the markers as they were left. The new
    /// options menu is spawned at this screen's position, turned 180° about the vertical axis.
    /// </summary>
    private void GoBack()
    {
        SaveSettings();
        Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

    private void ShowOptionsMenu()
    {
        Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
    }

    /// <summary>
    /// A missing or empty key yields "5", the right end of the range, so a first launch starts the
    /// slider at full volume: (5 + 5) / 10 = 1. Convert.ToSingle throws a FormatException for text
    /// that is not a number.
    /// </summary>
    private float GetMusicVolumeSliderPosition()
    {
        string sliderPos = (PlayerPrefs.GetString("musicvolumesliderpos") == string.Empty ? "5" : PlayerPrefs.GetString("musicvolumesliderpos"));
        return Convert.ToSingle(sliderPos);
    }

    private float GetEnginesVolumeSliderPosition()
    {
        string sliderPos = (PlayerPrefs.GetString("enginesvolumesliderpos") == string.Empty ? "5" : PlayerPrefs.GetString("enginesvolumesliderpos"));
        return Convert.ToSingle(sliderPos);
    }

    private float GetSoundFXVolumeSliderPosition()
    {
        string sliderPos = (PlayerPrefs.GetString("soundfxvolumesliderpos") == string.Empty ? "5" : PlayerPrefs.GetString("soundfxvolumesliderpos"));
        return Convert.ToSingle(sliderPos);
    }

    private float GetStadiumVolumeSliderPosition()
    {
        // The key read here must match the one written in SaveSettings, repeated "volume"
        // included, or the stadium slider falls back to 5.
        string sliderPos = (PlayerPrefs.GetString("stadiumvolumevolumesliderpos") == string.Empty ? "5" : PlayerPrefs.GetString("stadiumvolumevolumesliderpos"));
        return Convert.ToSingle(sliderPos);
    }

    /// <summary>
    /// Stores each slider twice as strings: the derived volume in 0..1 and the raw x position that
    /// OnEnable reads back. For example, x = -2 saves "0.3" and "-2". Both strings use the current
    /// culture's number format.
    /// </summary>
    private void SaveSettings()
    {
        float musicVolume = (5.0f + _sliderMusicVolume.transform.localPosition.x) / 10;
        float enginesVolume = (5.0f + _sliderEnginesVolume.transform.localPosition.x) / 10;
        float soundFXVolume = (5.0f + _sliderSoundFXVolume.transform.localPosition.x) / 10;
        float stadiumVolume = (5.0f + _sliderStadiumAnnouncerVolume.transform.localPosition.x) / 10;

        PlayerPrefs.SetString("musicvolume", musicVolume.ToString());
        PlayerPrefs.SetString("musicvolumesliderpos", _sliderMusicVolume.transform.localPosition.x.ToString());

        PlayerPrefs.SetString("enginesvolume", enginesVolume.ToString());
        PlayerPrefs.SetString("enginesvolumesliderpos", _sliderEnginesVolume.transform.localPosition.x.ToString());

        PlayerPrefs.SetString("soundfxvolume", soundFXVolume.ToString());
        PlayerPrefs.SetString("soundfxvolumesliderpos", _sliderSoundFXVolume.transform.localPosition.x.ToString());

        PlayerPrefs.SetString("stadiumvolume", stadiumVolume.ToString());
        PlayerPrefs.SetString("stadiumvolumevolumesliderpos", _sliderStadiumAnnouncerVolume.transform.localPosition.x.ToString());

        // SoundManager is asked to reload the stored volumes only when an instance exists.
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.UpdateSoundVolumes();
        }
    }

    void OnGUI()
    {
        // Input.mousePosition counts y from the bottom while GUI rects count from the top, hence
        // Screen.height - y. The -11 and -5 offsets place the 48×48 texture relative to the
        // pointer.
        GUI.DrawTexture(new Rect(Input.mousePosition.x - 11, Screen.height - Input.mousePosition.y-5 , 48, 48), _cursor);
    }
}
