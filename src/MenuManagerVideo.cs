/*
 * Runs a keyboard-and-mouse video options menu that reads graphics settings from PlayerPrefs, lets
 * the player step through list values and toggle checkboxes, and applies the result to
 * QualitySettings and the screen resolution. Each setting is held in a current string or bool
 * field and shown by loading a text or checkbox material from Resources onto its value object.
 * Awake reads or seeds every preference key and then highlights the first row; Update sends arrow,
 * Space, Return, Escape and mouse input to the Previous/Next, toggle, ApplySettings and GoBack
 * methods, while a fixed up/down chain moves the red highlight between rows. A quality preset
 * change rewrites shadow, texture, render type, anti-aliasing and every checkbox except VSync, and
 * a "deferred" render type forces anti-aliasing off and hides its arrows. Checkbox values are
 * saved to PlayerPrefs at once, while list values are saved only by ApplySettings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake, OnEnable and ResetMaterials dereference the value, label, Back and Apply objects without
/// null checks, so every one of those serialized references has to be assigned.
/// </summary>
public class MenuManagerVideo : MonoBehaviour {
    /// <summary>
    /// Filled once by InitialiseResolutions from Utils.GetSupportedResolutions and only read there
    /// to build _resolutionList.
    /// </summary>
    Resolution[] _supportedResolutions;

    /// <summary>
    /// Each list runs from the lowest to the highest setting; the Previous and Next methods move
    /// one position along it and stop at either end instead of wrapping.
    /// </summary>
    List<string> _resolutionList = null;
    List<string> _qualityPresetList = null;
    List<string> _shadowQualityList = null;
    List<string> _textureQualityList = null;
    List<string> _renderTypeList = null;
    List<string> _antiTypeList = null;

    /// <summary>
    /// Each current string is also a material file name: SetResolutionMaterial loads it from
    /// Menu/text/resolutions/materials and the other Set...Material methods from
    /// Menu/text/materials, so any value stored here needs a material of the same name.
    /// </summary>
    string _currentResolution = string.Empty;
    string _currentQualityPreset = string.Empty;
    string _currentShadowQuality = string.Empty;
    string _currentTextureQuality = string.Empty;
    string _currentRenderType = string.Empty;
    string _currentAntiType = string.Empty;

    /// <summary>
    /// Checkbox states, stored in PlayerPrefs as the strings bool.ToString produces, "True" or
    /// "False", and read back with Convert.ToBoolean.
    /// </summary>
    bool _currentTextureFiltering = false;
    bool _currentSoftParticles = false;
    bool _currentVSync = false;
    bool _currentSSAO = false;
    bool _currentCrowd = false;
    bool _currentWater = false;

    /// <summary>
    /// The row label currently highlighted in red. Update compares it by reference with the label
    /// fields to decide what the arrow, Space and Return keys act on.
    /// </summary>
    GameObject _selectedMenuObject = null;

    [SerializeField]
    GameObject _background;

    [SerializeField]
    Camera _menuCamera;

    /// <summary>
    /// Value objects: their material is swapped to show a row's current value, either as text or as
    /// a checked or unchecked box.
    /// </summary>
    [SerializeField]
    GameObject _resolutionValue;

    [SerializeField]
    GameObject _qualityPresetValue;

    [SerializeField]
    GameObject _shadowQualityValue;

    [SerializeField]
    GameObject _textureQualityValue;

    [SerializeField]
    GameObject _renderTypeValue;

    [SerializeField]
    GameObject _antiTypeValue;

    [SerializeField]
    GameObject _textureFilteringValue;

    [SerializeField]
    GameObject _softParticlesValue;

    [SerializeField]
    GameObject _vSyncValue;

    [SerializeField]
    GameObject _SSAOValue;

    [SerializeField]
    GameObject _crowdValue;

    [SerializeField]
    GameObject _waterValue;


    /// <summary>
    /// Row label objects that the highlight moves between; MoveDownItem and MoveUpItem define their
    /// order.
    /// </summary>
    [SerializeField]
    GameObject _resolution;

    [SerializeField]
    GameObject _qualityPreset;

    [SerializeField]
    GameObject _shadowQuality;

    [SerializeField]
    GameObject _textureQuality;

    [SerializeField]
    GameObject _renderType;

    [SerializeField]
    GameObject _antiType;

    [SerializeField]
    GameObject _textureFiltering;

    [SerializeField]
    GameObject _softParticles;

    [SerializeField]
    GameObject _vSync;

    [SerializeField]
    GameObject _crowd;

    [SerializeField]
    GameObject _water;

    [SerializeField]
    GameObject _SSAO;

    [SerializeField]
    GameObject _back;

    [SerializeField]
    GameObject _apply;

    [SerializeField]
    GameObject _menuOptions;

    [SerializeField]
    GameObject _menuVideoOptions;

    [SerializeField]
    GameObject _antiText = null;

    /// <summary>
    /// Arrows of the anti-aliasing row, switched on by ShowAntiAliasingOption and off by
    /// HideAntiAliasingOption depending on the render type.
    /// </summary>
    [SerializeField]
    GameObject _antiLeftArrow = null;

    [SerializeField]
    GameObject _antiRightArrow = null;


    /// <summary>
    /// Played through SoundManager on row moves and on left or right presses, whether or not a
    /// value actually changes.
    /// </summary>
    [SerializeField]
    AudioClip _audioMove;

    /// <summary>
    /// Played by ActivateItem whenever Return is released.
    /// </summary>
    [SerializeField]
    AudioClip _audioSelect;

    /// <summary>
    /// Instantiated by GoBack to take the place of this menu.
    /// </summary>
    [SerializeField]
    GameObject _optionsMenuPrefab;

    [SerializeField]
    Texture2D _cursor;

    void Awake() {
        // Forces the menu camera's aspect to 16:9 (16 / 9 ≈ 1.7777778) instead of the one taken
        // from the screen.
        _menuCamera.aspect = 1.7777778f;

        // When the gamestate preference reads "game" the background object is deactivated; any
        // other value, including an unset key, leaves it visible.
        if(PlayerPrefs.GetString("gamestate") == "game") {
            _background.active = false;
        }

        // Each Initialise call reads its key, writes a default when the key is empty, and loads
        // the matching material. InitialiseRenderType must stay before InitialiseAntiType:
        // SetRenderTypeMaterial resets _currentAntiType to "off", and InitialiseAntiType then
        // replaces that with the saved value.
        InitialiseResolutions();

        InitialiseQualityPresets();

        InitialiseShadowQuality();

        InitialiseTextureQuality();

        InitialiseRenderType();

        InitialiseAntiType();

        InitialiseTextureFiltering();

        InitialiseSoftParticles();

        InitialiseVSync();

        InitialiseSSAO();

        InitialiseCrowd();

        InitialiseWater();

        _selectedMenuObject = _resolution;

        // _resolution is the top of the MoveUpItem chain and maps to itself, so this call only
        // plays the move sound, whitens the value materials and turns the resolution label red.
        // The Initialise calls above must run first, because ResetMaterials touches every value
        // material.
        MoveUpItem();
    }

	void OnEnable() {
		// Re-enabling the menu while Back is still the red row moves the highlight back to the
		// resolution row; with any other row highlighted the selection stays as it was.
		if(_back.renderer.material.color == Color.red) {
            ResetMaterials();

            _resolution.renderer.material.color = Color.red;
            _selectedMenuObject = _resolution;

            MoveUpItem();
        }
    }

    void InitialiseResolutions() {
        _supportedResolutions = Utils.GetSupportedResolutions();
        _resolutionList = new List<string>();

        foreach(Resolution resolution in _supportedResolutions) {
            // Entries take the form "width_height", so 1280 by 720 becomes "1280_720", the same
            // form used for _currentResolution and the resolution material names.
            _resolutionList.Add(resolution.width.ToString() + "_" + resolution.height.ToString());
        }

        // The starting value is the current screen size, not a saved preference, so it may be
        // missing from _resolutionList; Previous and Next then jump to the first entry.
        _currentResolution = Screen.width + "_" + Screen.height;

        // Writes the current screen size under "resolution" on every Awake; ApplySettings does not
        // write this key.
        PlayerPrefs.SetString("resolution", _currentResolution);

        SetResolutionMaterial();
    }

    void InitialiseQualityPresets() {
        _qualityPresetList = new List<string>();

        _qualityPresetList.Add("low");
        _qualityPresetList.Add("medium");
        _qualityPresetList.Add("high");
        _qualityPresetList.Add("ultra");

        
        // PlayerPrefs.GetString returns an empty string for a missing key, so an unset or empty
        // preference gets the default, which is stored right away.
        if(PlayerPrefs.GetString("qualitypreset") == string.Empty) {
            _currentQualityPreset = "high";
            PlayerPrefs.SetString("qualitypreset", _currentQualityPreset);
        }
        else {
            _currentQualityPreset = PlayerPrefs.GetString("qualitypreset");
        }

        SetQualityPresetMaterial();
    }

    void InitialiseShadowQuality() {
        _shadowQualityList = new List<string>();

        _shadowQualityList.Add("low");
        _shadowQualityList.Add("medium");
        _shadowQualityList.Add("high");
        _shadowQualityList.Add("ultra");
        
        if(PlayerPrefs.GetString("shadowquality") == string.Empty) {
            _currentShadowQuality = "high";
            PlayerPrefs.SetString("shadowquality", _currentShadowQuality);
        }
        else {
            _currentShadowQuality = PlayerPrefs.GetString("shadowquality");
        }

        SetShadowQualityMaterial();
    }

    void InitialiseTextureQuality() {
        _textureQualityList = new List<string>();

        _textureQualityList.Add("low");
        _textureQualityList.Add("medium");
        _textureQualityList.Add("high");
        _textureQualityList.Add("ultra");

        if(PlayerPrefs.GetString("texturequality") == string.Empty) {
            _currentTextureQuality = "high";
            PlayerPrefs.SetString("texturequality", _currentTextureQuality);
        }
        else {
            _currentTextureQuality = PlayerPrefs.GetString("texturequality");
        }

        SetTextureQualityMaterial();
    }

    void InitialiseRenderType() {
        _renderTypeList = new List<string>();

        _renderTypeList.Add("forward");
        _renderTypeList.Add("deferred");

        if(PlayerPrefs.GetString("rendertype") == string.Empty) {
            _currentRenderType = "forward";
            PlayerPrefs.SetString("rendertype", _currentRenderType);
        }
        else {
            _currentRenderType = PlayerPrefs.GetString("rendertype");
        }
        
        SetRenderTypeMaterial();
    }

    void InitialiseAntiType() {
        _antiTypeList = new List<string>();

        _antiTypeList.Add("off");
        _antiTypeList.Add("2x");
        _antiTypeList.Add("4x");
        _antiTypeList.Add("8x");

        if(PlayerPrefs.GetString("antitype") == string.Empty) {
            _currentAntiType = "2x";         // Forward rendering supports all anti types.
            PlayerPrefs.SetString("antitype", _currentAntiType);
        }
        else {
            _currentAntiType = PlayerPrefs.GetString("antitype");
        }
        
        SetAntiTypeMaterial();
    }

    void InitialiseTextureFiltering() {
        if(PlayerPrefs.GetString("texturefiltering") == string.Empty) {
            _currentTextureFiltering = true;
            PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());
        }
        else {
            // Convert.ToBoolean accepts "True" or "False" in any letter case; any other stored
            // text throws a FormatException, and the same holds for the five checkbox initialisers
            // below.
            _currentTextureFiltering = Convert.ToBoolean(PlayerPrefs.GetString("texturefiltering"));
        }

        SetTextureFilteringMaterial(true);
    }

    void InitialiseSoftParticles() {
        if(PlayerPrefs.GetString("softparticles") == string.Empty) {
            _currentSoftParticles = true;
            PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());
        }
        else {
            _currentSoftParticles = Convert.ToBoolean(PlayerPrefs.GetString("softparticles"));
        }

        SetSoftParticlesMaterial(true);
    }

    void InitialiseVSync() {
        if(PlayerPrefs.GetString("vsync") == string.Empty) {
            _currentVSync = true;
            PlayerPrefs.SetString("vsync", _currentVSync.ToString());
        }
        else {
            _currentVSync = Convert.ToBoolean(PlayerPrefs.GetString("vsync"));
        }

        SetVSyncMaterial(true);
    }

    void InitialiseSSAO() {
        if(PlayerPrefs.GetString("ssao") == string.Empty) {
            _currentSSAO = true;
            PlayerPrefs.SetString("ssao", _currentSSAO.ToString());
        }
        else {
            _currentSSAO = Convert.ToBoolean(PlayerPrefs.GetString("ssao"));
        }

        SetSSAOMaterial(true);
    }

    void InitialiseCrowd() {
        if(PlayerPrefs.GetString("crowd") == string.Empty) {
            _currentCrowd = true;
            PlayerPrefs.SetString("crowd", _currentCrowd.ToString());
        }
        else {
            _currentCrowd = Convert.ToBoolean(PlayerPrefs.GetString("crowd"));
        }

        SetCrowdMaterial(true);
    }

    void InitialiseWater() {
        if(PlayerPrefs.GetString("water") == string.Empty) {
            _currentWater = true;
            PlayerPrefs.SetString("water", _currentWater.ToString());
        }
        else {
            _currentWater = Convert.ToBoolean(PlayerPrefs.GetString("water"));
        }

        SetWaterMaterial(true);
    }

    // Cycling through resolutions.
    void PreviousResolution() {
        // Already at the lowest entry: nothing changes and no material is reloaded.
        if(_currentResolution == _resolutionList[0]) {
            return;
        }

        // FindIndex takes the first entry that contains the current value as a substring, not only
        // an exact match, and gives -1 when none does.
        int index = _resolutionList.FindIndex(x => x.Contains(_currentResolution));
        // Steps back one place. The guard above ensures the current value is not already the first
        // entry; a value missing from the list (index -1) goes to the first entry, as in
        // NextResolution.
        string value = _resolutionList[Math.Max(--index, 0)];

        _currentResolution = value;

        SetResolutionMaterial();
    }

    void NextResolution() {
        // Already at the highest entry: nothing changes.
        if(_currentResolution == _resolutionList[_resolutionList.Count - 1]) {
            return;
        }

        int index = _resolutionList.FindIndex(x => x.Contains(_currentResolution));
        // If the current value is missing from the list, FindIndex gives -1 and ++index gives 0,
        // so the first entry is chosen; a screen size absent from a list starting "640_480"
        // therefore becomes "640_480".
        string value = _resolutionList[++index];

        _currentResolution = value;

        SetResolutionMaterial();
    }

    // Cycling through quality presets.
    void PreviousQualityPreset() {
        if(_currentQualityPreset == _qualityPresetList[0]) {
            return;
        }

        // The current preset has to be one of the four list names; the guard above has ruled out
        // index 0, so --index lands between 0 and 2.
        int index = _qualityPresetList.FindIndex(x => x.Contains(_currentQualityPreset));
        string value = _qualityPresetList[--index];

        _currentQualityPreset = value;

        SetQualityPresetMaterial();
        // Besides redisplaying the preset, a change immediately rewrites the dependent settings,
        // so stepping from "high" to "medium" also alters shadow, texture, render type,
        // anti-aliasing and checkboxes.
        SetValuesFromQualityPreset();
    }

    void NextQualityPreset() {
        if(_currentQualityPreset == _qualityPresetList[_qualityPresetList.Count - 1]) {
            return;
        }

        int index = _qualityPresetList.FindIndex(x => x.Contains(_currentQualityPreset));
        // From "medium" at index 1 the next value is "high" at index 2; at "ultra" the guard above
        // has already returned.
        string value = _qualityPresetList[++index];

        _currentQualityPreset = value;

        SetQualityPresetMaterial();
        SetValuesFromQualityPreset();
    }

    /// <summary>
    /// Shadow and texture quality take the preset's own name; the render type moves one step toward
    /// deferred for high and ultra and toward forward otherwise; every checkbox except VSync is set
    /// and saved. For "medium" this gives shadow "medium", texture "medium", render "forward", SSAO
    /// off, texture filtering on, crowd off, soft particles off, water on and anti-aliasing "2x".
    /// List values still wait for ApplySettings.
    /// </summary>
    void SetValuesFromQualityPreset() {

        //---------- common sets

        // shadow settings
        string shadowValue = _shadowQualityList.Find(x => x.Contains(_currentQualityPreset));
        // Find returns the first entry containing the preset name, and the quality lists use the
        // same four names, so preset "ultra" gives shadow "ultra".
        _currentShadowQuality = shadowValue;
        SetShadowQualityMaterial();

        // texture settings
        string textureValue = _textureQualityList.Find(x => x.Contains(_currentQualityPreset));
        _currentTextureQuality = textureValue;
        SetTextureQualityMaterial();

        // render settings
        if (_currentQualityPreset == "ultra" || _currentQualityPreset == "high") {
            // The render list has only two entries, so high and ultra always end on "deferred" and
            // medium and low on "forward". When it is already there, the step method returns
            // without calling SetRenderTypeMaterial and the anti-aliasing row is left untouched.
            NextRenderType();
        } else {
            PreviousRenderType();
        }


        //---------- ultra and high only

        if (_currentQualityPreset == "ultra" || _currentQualityPreset == "high") {
            // texture filtering
            _currentTextureFiltering = true;
            // Checkbox values set by a preset go to PlayerPrefs immediately, unlike the list
            // values. High and ultra share these four values; SSAO is handled separately because
            // it differs between them.
            PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());
            SetTextureFilteringMaterial(false);

            // crowd
            _currentCrowd = true;
            PlayerPrefs.SetString("crowd", _currentCrowd.ToString());
            SetCrowdMaterial(false);

            // soft particles
            _currentSoftParticles = true;
            PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());
            SetSoftParticlesMaterial(false);

            // water
            _currentWater = true;
            PlayerPrefs.SetString("water", _currentWater.ToString());
            SetWaterMaterial(false);


            // Only ultra turns SSAO on; high falls through to the next block, which turns it off.
            if (_currentQualityPreset == "ultra") {
                // SSAO
                _currentSSAO = true;
                PlayerPrefs.SetString("ssao", _currentSSAO.ToString());
                SetSSAOMaterial(false);
            }
        }


        //---------- high, medium and low

        if (_currentQualityPreset == "high" || _currentQualityPreset == "medium" || _currentQualityPreset == "low") {
            // SSAO
            _currentSSAO = false;
            // Every preset but ultra clears SSAO, so each preset sets SSAO exactly once.
            PlayerPrefs.SetString("ssao", _currentSSAO.ToString());
            SetSSAOMaterial(false);
        }


        //---------- medium only

        if (_currentQualityPreset == "medium") {
            // texture filtering
            _currentTextureFiltering = true;
            // Medium keeps texture filtering and water on but turns crowd and soft particles off.
            PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());
            SetTextureFilteringMaterial(false);

            // crowd
            _currentCrowd = false;
            PlayerPrefs.SetString("crowd", _currentCrowd.ToString());
            SetCrowdMaterial(false);

            // soft particles
            _currentSoftParticles = false;
            PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());
            SetSoftParticlesMaterial(false);

            // water
            _currentWater = true;
            PlayerPrefs.SetString("water", _currentWater.ToString());
            SetWaterMaterial(false);

            // Runs after the render type step has settled on "forward", so SetRenderTypeMaterial
            // has already run and cannot clear this "2x" afterwards.
            SetAntiType("2x");
        }



        //---------- low only

        if (_currentQualityPreset == "low") {
            // texture filtering
            _currentTextureFiltering = false;
            // Low turns off all four checkboxes handled here, on top of SSAO above.
            PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());
            SetTextureFilteringMaterial(false);

            // crowd
            _currentCrowd = false;
            PlayerPrefs.SetString("crowd", _currentCrowd.ToString());
            SetCrowdMaterial(false);

            // soft particles
            _currentSoftParticles = false;
            PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());
            SetSoftParticlesMaterial(false);

            // Water.
            _currentWater = false;
            PlayerPrefs.SetString("water", _currentWater.ToString());
            SetWaterMaterial(false);

            // Anti-aliasing goes to "off", the first list entry, after the render type has settled
            // on forward.
            SetAntiType("off");
        }
    }

	void PreviousShadowQuality() {
		if(_currentShadowQuality == _shadowQualityList[0]) {
			return;
		}

		// The same rule as the preset list applies: the current shadow value has to be one of the
		// list names, or --index falls outside the list.
		int index = _shadowQualityList.FindIndex(x => x.Contains(_currentShadowQuality));
		string value = _shadowQualityList[--index];
		
		_currentShadowQuality = value;
		
		// Only the shadow row changes; the preset text stays as it was, even when the combination
		// no longer matches that preset.
		SetShadowQualityMaterial();
	}

    void NextShadowQuality() {
        if(_currentShadowQuality == _shadowQualityList[_shadowQualityList.Count - 1]) {
            return;
        }

        int index = _shadowQualityList.FindIndex(x => x.Contains(_currentShadowQuality));
        string value = _shadowQualityList[++index];

        _currentShadowQuality = value;

        SetShadowQualityMaterial();
    }

    void PreviousTextureQuality() {
        if(_currentTextureQuality == _textureQualityList[0]) {
            return;
        }

        int index = _textureQualityList.FindIndex(x => x.Contains(_currentTextureQuality));
        string value = _textureQualityList[--index];

        _currentTextureQuality = value;

        SetTextureQualityMaterial();
    }

    void NextTextureQuality() {
        if(_currentTextureQuality == _textureQualityList[_textureQualityList.Count - 1]) {
            return;
        }

        int index = _textureQualityList.FindIndex(x => x.Contains(_currentTextureQuality));
        string value = _textureQualityList[++index];

        _currentTextureQuality = value;

        SetTextureQualityMaterial();
    }

    /// <summary>
    /// Moving to "forward" runs SetRenderTypeMaterial, which shows the anti-aliasing arrows and
    /// resets the anti-aliasing value to "off".
    /// </summary>
    void PreviousRenderType() {
        if(_currentRenderType == _renderTypeList[0]) {
            return;
        }

        int index = _renderTypeList.FindIndex(x => x.Contains(_currentRenderType));
        string value = _renderTypeList[--index];

        _currentRenderType = value;

        SetRenderTypeMaterial();
    }

    /// <summary>
    /// Moving to "deferred" runs SetRenderTypeMaterial, which sets anti-aliasing to "off",
    /// redisplays it and hides its arrows.
    /// </summary>
    void NextRenderType() {
        if(_currentRenderType == _renderTypeList[_renderTypeList.Count - 1]) {
            return;
        }

        int index = _renderTypeList.FindIndex(x => x.Contains(_currentRenderType));
        string value = _renderTypeList[++index];

        _currentRenderType = value;

        SetRenderTypeMaterial();
    }

    void PreviousAntiType() {
        if(_currentAntiType == _antiTypeList[0]) {
            return;
        }

        int index = _antiTypeList.FindIndex(x => x.Contains(_currentAntiType));
        // Update's keyboard path calls this only under forward rendering; the mouse path calls it
        // on a click of the arrow object without that check.
        string value = _antiTypeList[--index];

        _currentAntiType = value;

        SetAntiTypeMaterial();
    }

    void NextAntiType() {
        if(_currentAntiType == _antiTypeList[_antiTypeList.Count - 1]) {
            return;
        }

        int index = _antiTypeList.FindIndex(x => x.Contains(_currentAntiType));
        string value = _antiTypeList[++index];

        _currentAntiType = value;

        SetAntiTypeMaterial();
    }

    void SetAntiType(string antiType) {
        // Find takes the first entry containing the given name, so "2x" selects "2x" and "off"
        // selects "off".
        string value = _antiTypeList.Find(x => x.Contains(antiType));

        _currentAntiType = value;

        SetAntiTypeMaterial();
    }

    /// <summary>
    /// Also resets _currentAntiType to "off" but does not reload the value material;
    /// SetAntiTypeMaterial or SetAntiType does that reload.
    /// </summary>
    void ShowAntiAliasingOption() {
        _currentAntiType = "off";

        _antiLeftArrow.renderer.gameObject.active = true;
        _antiRightArrow.renderer.gameObject.active = true;
    }

    void HideAntiAliasingOption() {
        _currentAntiType = "off";

        _antiLeftArrow.renderer.gameObject.active = false;
        _antiRightArrow.renderer.gameObject.active = false;
    }

    void SetResolutionMaterial() {
        // The material is named after the current resolution, so "1920_1080" loads
        // Menu/text/resolutions/materials/1920_1080.
        _resolutionValue.renderer.material = Resources.Load("Menu/text/resolutions/materials/" + _currentResolution) as Material;

        // If a material can't be loaded, we've selected a resolution that isn't
        // supported by the resolution material set. So set it to 640x480.
        if(_resolutionValue.renderer.material.ToString().IndexOf("Default") != -1) {
            // The fallback changes what is displayed but not _currentResolution. ApplySettings
            // passes this object's material name to Utils.SetResolution, so the displayed
            // material, not _currentResolution, decides the applied resolution.
            _resolutionValue.renderer.material = Resources.Load("Menu/text/resolutions/materials/640_480") as Material;
        }
    }

    void SetQualityPresetMaterial() {
        _qualityPresetValue.renderer.material = Resources.Load("Menu/text/materials/" + _currentQualityPreset) as Material;
    }

    void SetShadowQualityMaterial() {
        _shadowQualityValue.renderer.material = Resources.Load("Menu/text/materials/" + _currentShadowQuality) as Material;
    }

    void SetTextureQualityMaterial() {
        _textureQualityValue.renderer.material = Resources.Load("Menu/text/materials/" + _currentTextureQuality) as Material;
    }

    /// <summary>
    /// Every render type change, from Awake, the Previous/Next methods or a preset, passes through
    /// here, which is where render type and anti-aliasing are tied together.
    /// </summary>
    void SetRenderTypeMaterial() {
        _renderTypeValue.renderer.material = Resources.Load("Menu/text/materials/" + _currentRenderType) as Material;

        // If we're using deferred, hide the anti-aliasing options.
        if(_currentRenderType == "deferred") {
            // The value is set to "off" and redisplayed before the arrows are hidden, so the row
            // shows "off" while its arrows are gone.
            _currentAntiType = "off";
            SetAntiTypeMaterial();
            HideAntiAliasingOption();
        } else {
            // ShowAntiAliasingOption also sets _currentAntiType to "off", while the displayed text
            // keeps whatever material it had.
            ShowAntiAliasingOption();
        }
    }

    void SetAntiTypeMaterial() {
        // The anti-aliasing values "off", "2x", "4x" and "8x" each load a material of the same
        // name.
        _antiTypeValue.renderer.material = Resources.Load("Menu/text/materials/" + _currentAntiType) as Material;
    }

    void SetTextureFilteringMaterial(bool initialising) {
        if(_currentTextureFiltering) {
            // All six checkbox rows share the two materials under Menu/materials: checkboxchecked
            // for true, checkbox for false.
            _textureFilteringValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _textureFilteringValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetTextureFilteringValue() {
        // Flips the flag, saves it to PlayerPrefs at once, then redraws the box; the other
        // checkbox Set...Value methods follow the same three steps.
        _currentTextureFiltering = !_currentTextureFiltering;
        PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());

        SetTextureFilteringMaterial(false);
    }

    void SetSoftParticlesMaterial(bool initialising) {
        if(_currentSoftParticles) {
            _softParticlesValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _softParticlesValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetSoftParticlesValue() {
        _currentSoftParticles = !_currentSoftParticles;
        PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());

        SetSoftParticlesMaterial(false);
    }

    void SetVSyncMaterial(bool initialising) {
        if(_currentVSync) {
            _vSyncValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _vSyncValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetVSyncValue() {
        _currentVSync = !_currentVSync;
        PlayerPrefs.SetString("vsync", _currentVSync.ToString());

        SetVSyncMaterial(false);
    }

    void SetSSAOMaterial(bool initialising) {
        if(_currentSSAO) {
            _SSAOValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _SSAOValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetCrowdMaterial(bool initialising) {
        if(_currentCrowd) {
            _crowdValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _crowdValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetWaterMaterial(bool initialising) {
        if(_currentWater) {
            _waterValue.renderer.material = Resources.Load("Menu/materials/checkboxchecked") as Material;
        }
        else {
            _waterValue.renderer.material = Resources.Load("Menu/materials/checkbox") as Material;
        }
    }

    void SetSSAOValue() {
        _currentSSAO = !_currentSSAO;
        PlayerPrefs.SetString("ssao", _currentSSAO.ToString());

        SetSSAOMaterial(false);
    }

    void SetCrowdValue() {
        _currentCrowd = !_currentCrowd;
        PlayerPrefs.SetString("crowd", _currentCrowd.ToString());

        SetCrowdMaterial(false);
    }

    void SetWaterValue() {
        _currentWater = !_currentWater;
        PlayerPrefs.SetString("water", _currentWater.ToString());

        SetWaterMaterial(false);
    }


    void GoBack() {
        // Spawns the options menu prefab at this menu's position, turned 180 degrees about the
        // vertical axis, then destroys this object. Destroy completes at the end of the frame, so
        // the rest of the current Update still runs.
        Instantiate(_optionsMenuPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up));
        Destroy(gameObject);
    }

    void MoveDownItem() {
        // The move sound plays even when the highlight is already at the bottom and cannot move.
        SoundManager.Instance.PlaySoundFX(_audioMove);

        // The old label loses its red before the selection changes, because ResetMaterials below
        // whitens only the value objects and Apply and Back, not the row labels.
        _selectedMenuObject.renderer.material.color = Color.white;

        if(_selectedMenuObject == _resolution) {
            _selectedMenuObject = _qualityPreset;
        } else if(_selectedMenuObject == _qualityPreset) {
            _selectedMenuObject = _shadowQuality;
        } else if(_selectedMenuObject == _shadowQuality) {
            _selectedMenuObject = _textureQuality;
        } else if(_selectedMenuObject == _textureQuality) {
            _selectedMenuObject = _renderType;
        } else if(_selectedMenuObject == _renderType) {
            _selectedMenuObject = _antiType;
        } else if(_selectedMenuObject == _antiType) {
            _selectedMenuObject = _textureFiltering;
        } else if(_selectedMenuObject == _textureFiltering) {
            _selectedMenuObject = _softParticles;
        } else if(_selectedMenuObject == _softParticles) {
            _selectedMenuObject = _vSync;
        } else if(_selectedMenuObject == _vSync) {
            _selectedMenuObject = _crowd;
        } else if(_selectedMenuObject == _crowd) {
            _selectedMenuObject = _water;
        } else if(_selectedMenuObject == _water) {
            _selectedMenuObject = _SSAO;
        } else if(_selectedMenuObject == _SSAO) {
            _selectedMenuObject = _apply;
        } else if(_selectedMenuObject == _apply) {
            _selectedMenuObject = _back;
        } else if(_selectedMenuObject == _back) {
            // Back is the bottom of the chain and maps to itself: three presses from SSAO go to
            // Apply, then Back, then Back again.
            _selectedMenuObject = _back;
        }

        ResetMaterials();
        // Turns the newly selected label red only after ResetMaterials has whitened the value
        // objects, Apply and Back, so Apply or Back keeps its red when it is the new selection.
        _selectedMenuObject.renderer.material.color = Color.red;
    }

    void MoveUpItem() {
        SoundManager.Instance.PlaySoundFX(_audioMove);

        _selectedMenuObject.renderer.material.color = Color.white;

        if(_selectedMenuObject == _resolution) {
            // Resolution is the top of the chain and maps to itself; Awake and OnEnable use this
            // to highlight it without moving.
            _selectedMenuObject = _resolution;
        } else if(_selectedMenuObject == _qualityPreset) {
            _selectedMenuObject = _resolution;
        } else if(_selectedMenuObject == _shadowQuality) {
            _selectedMenuObject = _qualityPreset;
        } else if(_selectedMenuObject == _textureQuality) {
            _selectedMenuObject = _shadowQuality;
        } else if(_selectedMenuObject == _renderType) {
            _selectedMenuObject = _textureQuality;
        } else if(_selectedMenuObject == _antiType) {
            _selectedMenuObject = _renderType;
        } else if(_selectedMenuObject == _textureFiltering) {
            _selectedMenuObject = _antiType;
        } else if(_selectedMenuObject == _softParticles) {
            _selectedMenuObject = _textureFiltering;
        } else if(_selectedMenuObject == _vSync) {
            _selectedMenuObject = _softParticles;
        } else if(_selectedMenuObject == _crowd) {
            _selectedMenuObject = _vSync;
        } else if(_selectedMenuObject == _water) {
            _selectedMenuObject = _crowd;
        } else if(_selectedMenuObject == _SSAO) {
            _selectedMenuObject = _water;
        } else if(_selectedMenuObject == _apply) {
            _selectedMenuObject = _SSAO;
        } else if(_selectedMenuObject == _back) {
            _selectedMenuObject = _apply;
        }

        ResetMaterials();
        _selectedMenuObject.renderer.material.color = Color.red;
    }

    void ResetMaterials() {
        // "_Color" is the property that Material.color writes, so this also undoes a red set on
        // Apply or Back through material.color.
        _resolutionValue.renderer.material.SetColor("_Color", Color.white);
        _qualityPresetValue.renderer.material.SetColor("_Color", Color.white);
        _shadowQualityValue.renderer.material.SetColor("_Color", Color.white);
        _textureQualityValue.renderer.material.SetColor("_Color", Color.white);
        _renderTypeValue.renderer.material.SetColor("_Color", Color.white);
        _antiTypeValue.renderer.material.SetColor("_Color", Color.white);
        _textureFilteringValue.renderer.material.SetColor("_Color", Color.white);
        _softParticlesValue.renderer.material.SetColor("_Color", Color.white);
        _vSyncValue.renderer.material.SetColor("_Color", Color.white);
        _SSAOValue.renderer.material.SetColor("_Color", Color.white);
        _crowdValue.renderer.material.SetColor("_Color", Color.white);
        _waterValue.renderer.material.SetColor("_Color", Color.white);
        _apply.renderer.material.SetColor("_Color", Color.white);
        _back.renderer.material.SetColor("_Color", Color.white);
    }

    void Update() {
        // Input is read in a fixed order each frame: Escape, up/down, left/right, Space/Return
        // toggles, mouse clicks, then Return activation, and one frame can trigger several of
        // them.
        if(Input.GetKeyUp(KeyCode.Escape)) {
            GoBack();
        }

        // Down and up are exclusive within one frame; down wins when both are released together.
        if(Input.GetKeyUp(KeyCode.DownArrow)) {
            MoveDownItem();
        } else if(Input.GetKeyUp(KeyCode.UpArrow)) {
            MoveUpItem();
        }

        if(Input.GetKeyUp(KeyCode.LeftArrow)) {
            // The move sound plays on any left press, even when the highlighted row has nothing to
            // step through.
            SoundManager.Instance.PlaySoundFX(_audioMove);

            if(_selectedMenuObject == _resolution) {
                PreviousResolution();
            }

            if(_selectedMenuObject == _qualityPreset) {
                PreviousQualityPreset();
            }

            if(_selectedMenuObject == _shadowQuality) {
                PreviousShadowQuality();
            }

            if(_selectedMenuObject == _textureQuality) {
                PreviousTextureQuality();
            }

            if(_selectedMenuObject == _renderType) {
                PreviousRenderType();
            }

            // From the keyboard, anti-aliasing changes only under forward rendering; under
            // deferred the arrows are hidden and the value stays "off".
            if(_selectedMenuObject == _antiType && _currentRenderType == "forward") {
                PreviousAntiType();
            }
        }

        if(Input.GetKeyUp(KeyCode.RightArrow)) {
            SoundManager.Instance.PlaySoundFX(_audioMove);

            if(_selectedMenuObject == _resolution) {
                NextResolution();
            }

            if(_selectedMenuObject == _qualityPreset) {
                NextQualityPreset();
            }

            if(_selectedMenuObject == _shadowQuality) {
                NextShadowQuality();
            }

            if(_selectedMenuObject == _textureQuality) {
                NextTextureQuality();
            }

            if(_selectedMenuObject == _renderType) {
                NextRenderType();
            }

            if(_selectedMenuObject == _antiType && _currentRenderType == "forward") {
                NextAntiType();
            }
        }

        // Space and Return both toggle the highlighted checkbox; Return is handled again at the
        // end of Update, so it also plays the select sound.
        if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return)) {
            if(_selectedMenuObject == _textureFiltering) {
                SetTextureFilteringValue();
            }

            if(_selectedMenuObject == _softParticles) {
                SetSoftParticlesValue();
            }

            if(_selectedMenuObject == _vSync) {
                SetVSyncValue();
            }

            if(_selectedMenuObject == _SSAO) {
                SetSSAOValue();
            }

            if(_selectedMenuObject == _crowd) {
                SetCrowdValue();
            }

            if(_selectedMenuObject == _water) {
                SetWaterValue();
            }
        }

        if(Input.GetMouseButtonDown(0)) {
            // The clicked object is matched by its name in the switch below, not against the
            // serialized fields, and a click does not move the highlight.
            GameObject go = Utils.GetClickedMenuItem(_menuCamera);

            if(go == null) {
                // Returning here ends Update for this frame, so a Return released in the same
                // frame as a click that hits nothing is ignored.
                return;
            }
            else {
                switch(go.name) {
                    case "Vid_ArrowLeft_ScreenResolution":
                        PreviousResolution();
                        break;

                    case "Vid_ArrowRight_ScreenResolution":
                        NextResolution();
                        break;

                    case "Vid_ArrowLeft_QualityPreset":
                        // The preset arrows run the same preset logic as the keyboard, rewriting
                        // the dependent settings.
                        PreviousQualityPreset();
                        break;

                    case "Vid_ArrowRight_QualityPreset":
                        NextQualityPreset();
                        break;

                    case "Vid_ArrowLeft_ShadowQuality":
                        PreviousShadowQuality();
                        break;

                    case "Vid_ArrowRight_ShadowQuality":
                        NextShadowQuality();
                        break;

                    case "Vid_ArrowLeft_TextureQuality":
                        PreviousTextureQuality();
                        break;

                    case "Vid_ArrowRight_TextureQuality":
                        NextTextureQuality();
                        break;

                    case "Vid_ArrowLeft_RenderType":
                        PreviousRenderType();
                        break;

                    case "Vid_ArrowRight_RenderType":
                        NextRenderType();
                        break;

                    case "Vid_ArrowLeft_AntiAliasing":
                        // Unlike the keyboard path, these cases change anti-aliasing without
                        // checking the render type.
                        PreviousAntiType();
                        break;

                    case "Vid_ArrowRight_AntiAliasing":
                        NextAntiType();
                        break;

                    case "Vid_Checkbox_TextureFiltering":
                        SetTextureFilteringValue();
                        break;

                    case "Vid_Checkbox_Softparticles":
                        SetSoftParticlesValue();
                        break;

                    case "Vid_Checkbox_VerticalSync":
                        SetVSyncValue();
                        break;

                    case "Vid_Checkbox_SSAO":
                        SetSSAOValue();
                        break;

                    case "Vid_Checkbox_Crowd":
                        SetCrowdValue();
                        break;

                    case "Vid_Checkbox_Water":
                        SetWaterValue();
                        break;

                    case "Vid_Text_Back":
                        // The text and the box of Back act the same, as do those of Apply below.
                        GoBack();
                        break;

                    case "Vid_Checkbox_Back":
                        GoBack();
                        break;

                    case "Vid_Text_Apply":
                        ApplySettings();
                        break;

                    case "Vid_Checkbox_Apply":
                        ApplySettings();
                        break;
                }
            }
        }

        // Activate an active menu item.
        if(Input.GetKeyUp(KeyCode.Return)) {
            // ActivateItem only plays the select sound; Apply and Back are acted on below.
            ActivateItem();

            if(_selectedMenuObject == _apply) {
                ApplySettings();
            }

            if(_selectedMenuObject == _back) {
                GoBack();
            }
        }
    }

    /// <summary>
    /// Saves every current value to PlayerPrefs, applies them to QualitySettings and the screen,
    /// and refreshes the game environment when a GameManagerMTR instance exists. The resolution is
    /// set both at the start and at the end.
    /// </summary>
    void ApplySettings() {
        // Set the resolution first because unity recommend doing it that way,
        // then go on to set the other settings.
        Utils.SetResolution(_resolutionValue.renderer.material.name);

        // List values reach PlayerPrefs only here; checkbox values were saved when toggled and are
        // written again.
        PlayerPrefs.SetString("qualitypreset", _currentQualityPreset);
        PlayerPrefs.SetString("shadowquality", _currentShadowQuality);
        PlayerPrefs.SetString("texturequality", _currentTextureQuality);
        PlayerPrefs.SetString("rendertype", _currentRenderType);
        PlayerPrefs.SetString("antitype", _currentAntiType);
        PlayerPrefs.SetString("texturefiltering", _currentTextureFiltering.ToString());
        PlayerPrefs.SetString("crowd", _currentCrowd.ToString());
        PlayerPrefs.SetString("softparticles", _currentSoftParticles.ToString());
        PlayerPrefs.SetString("vsync", _currentVSync.ToString());
        PlayerPrefs.SetString("water", _currentWater.ToString());
        PlayerPrefs.SetString("ssao", _currentSSAO.ToString());

        // The preset selects quality level 0 to 3 with expensive changes applied, and a name
        // outside the four leaves the level unchanged. SetQualityLevel loads that level's whole
        // group of settings, so the individual overrides below have to follow it or they would be
        // replaced.
        if (_currentQualityPreset == "low") {
            QualitySettings.SetQualityLevel(0, true);
        } else if (_currentQualityPreset == "medium") {
            QualitySettings.SetQualityLevel(1, true);
        } else if (_currentQualityPreset == "high") {
            QualitySettings.SetQualityLevel(2, true);
        } else if (_currentQualityPreset == "ultra") {
            QualitySettings.SetQualityLevel(3, true);
        }

        Debug.Log("Quality set to : " + QualitySettings.GetQualityLevel());
        Debug.Log("Current shadow = " + _currentShadowQuality);

        // Deferred rendering or "off" gives 0 samples; otherwise the count is parsed from the
        // name, so "4x" becomes 4.
        if(_currentRenderType == "deferred" || _currentAntiType == "off") {
            QualitySettings.antiAliasing = 0;
        }
        else {
            QualitySettings.antiAliasing = Convert.ToInt32(_currentAntiType.Replace("x", string.Empty));
        }

        // Shadow quality overrides the cascades, distance and projection the quality level set;
        // "high", for example, gives 2 cascades out to 40 units with CloseFit.
        if(_currentShadowQuality == "ultra") {
            QualitySettings.shadowCascades = 4;
            QualitySettings.shadowDistance = 80f;
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        }
        
        if(_currentShadowQuality == "high") {
            QualitySettings.shadowCascades = 2;
            QualitySettings.shadowDistance = 40f;
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
        }
        
        if(_currentShadowQuality == "medium") {
            QualitySettings.shadowCascades = 2;
            QualitySettings.shadowDistance = 20f;
            QualitySettings.shadowProjection = ShadowProjection.StableFit;
        }
        
        if(_currentShadowQuality == "low") {
            // "low" sets the cascade count and the shadow distance to 0.
            QualitySettings.shadowCascades = 0;
            QualitySettings.shadowDistance = 0f;
            QualitySettings.shadowProjection = ShadowProjection.StableFit;
        }

        if(_currentTextureFiltering) {
            // Texture filtering on maps to AnisotropicFiltering.Enable and off to Disable.
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        }
        else {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }

        if(_currentVSync) {
            // VSync on waits for one vertical blank per frame; off sets 0, so frames are not
            // synced.
            QualitySettings.vSyncCount = 1;
        }
        else {
            QualitySettings.vSyncCount = 0;
        }

		// Without a GameManagerMTR instance this step is skipped, and applying only changes
		// QualitySettings, the resolution and PlayerPrefs.
		if(GameManagerMTR.Instance != null) {
			GameManagerMTR.Instance.InitialiseEnvironment();
		}

        // Sets the resolution again after all quality changes, using the same material name as at
        // the start.
        Utils.SetResolution(_resolutionValue.renderer.material.name);
    }

    void ActivateItem() {
        // Runs on every Return release, whatever row is highlighted.
        SoundManager.Instance.PlaySoundFX(_audioSelect);
    }

    void OnGUI() {
        // Draws the cursor texture at 48 by 48 pixels on each GUI event. Input.mousePosition
        // counts y from the bottom while GUI rectangles count from the top, hence Screen.height
        // minus y; the texture is drawn 11 pixels left and 5 pixels up from the pointer.
        GUI.DrawTexture(new Rect(Input.mousePosition.x - 11, Screen.height - Input.mousePosition.y - 5, 48, 48), _cursor);
    }
}
