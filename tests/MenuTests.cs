using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchWritesDefaultsThenFadesTheIntroShowsTheSplashAndTheMainMenu()
    {
        Host.LoadLevel("Menu");
        Wait(2.1f);
        Assert.Equal("high", PlayerPrefs.GetString("qualitypreset"));
        Assert.Equal("intro", PlayerPrefs.GetString("menumode"));
        AudioSource music = SoundManager.Instance.AudioSourceMusic;
        Assert.Equal("Menu1", Host.LastClip(music).name);
        Assert.Equal(0.6f, Host.LastVolume(music), 3);
        Assert.True(music.isPlaying && music.loop);
        Wait(2);
        float alpha = Find("IntroMenu_Graphic").renderer.material.color.a;
        Assert.True(Shown("IntroMenu") && alpha > 0.1f && alpha < 0.9f);
        for (int i = 0; i < 600 && !Shown("SplashMenu"); i++) Host.Frame();
        Assert.True(Shown("SplashMenu"));
        Assert.False(Shown("IntroMenu_Graphic"));
        Wait(5.1f);
        Assert.False(Shown("SplashMenu"));
        Assert.True(Shown("MainMenu(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MainMenuMovesItsHighlightShowsThePopupOpensPagesAndQuits()
    {
        MainMenu();
        Key(KeyCode.DownArrow);
        Assert.Equal("multiplayer_select", Find("Multiplayer").renderer.material.mainTexture.name);
        Assert.Equal("racesession", Find("Race_Session").renderer.material.mainTexture.name);
        Key(KeyCode.Return);
        Assert.True(Shown("Main_Popup_NA"));
        Key(KeyCode.Return);
        Assert.False(Shown("Main_Popup_NA"));
        Click("Credits");
        Assert.True(Shown("CreditsMenu(Clone)"));
        Assert.Null(Find("MainMenu(Clone)"));
        Click("Credits_Text_Back");
        Assert.True(Shown("MainMenu(Clone)"));
        Assert.Null(Find("CreditsMenu(Clone)"));
        Click("Credits");
        Key(KeyCode.Escape);
        Assert.True(Shown("MainMenu(Clone)"));
        Assert.Null(Find("CreditsMenu(Clone)"));
        Click("Quit");
        Assert.True(Shown("Main_Popup_Quit"));
        Click("Main_Popup_Quit_Text_Cancel");
        Assert.False(Shown("Main_Popup_Quit"));
        Assert.False(Host.QuitRequested);
        Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
        Assert.Equal("intro", PlayerPrefs.GetString("menumode"));
        PlayerPrefs.SetString("menumode", "menu");
        Click("Quit");
        Click("Main_Popup_Quit_Text_Ok");
        Assert.Equal("intro", PlayerPrefs.GetString("menumode"));
    }

    [Fact]
    public void QuickRaceValuesStopAtTheirEndsAndRaceSavesThemAndLoadsTruckSelection()
    {
        MainMenu();
        Key(KeyCode.Return);
        Assert.Equal("3 (Instance)", Skin("QuickRace_Value_NumberOfRaces"));
        for (int i = 0; i < 3; i++) Click("QuickRace_ArrowLeft_NumberOfRaces");
        Assert.Equal("1 (Instance)", Skin("QuickRace_Value_NumberOfRaces"));
        for (int i = 0; i < 7; i++) Click("QuickRace_ArrowRight_LapsPerRace");
        Assert.Equal("9 (Instance)", Skin("QuickRace_Value_LapsPerRace"));
        Material arrow = Find("QuickRace_ArrowRight_LapsPerRace").renderer.material;
        Assert.Equal(Color.red, arrow.color);
        Key(KeyCode.DownArrow, 0.2f);
        Key(KeyCode.DownArrow, 0.2f);
        Key(KeyCode.RightArrow, 0.2f);
        Assert.Equal("Medium (Instance)", Skin("QuickRace_Value_Difficulty"));
        Wait(15);
        Assert.Equal(Color.white, arrow.color);
        Click("QuickRace_Text_Race");
        Assert.True(Shown("LoadingMenu(Clone)"));
        Wait(2.1f);
        Assert.Equal("TruckSelection", Host.Level);
        Assert.Equal("1", PlayerPrefs.GetString("quickrace_numberofraces"));
        Assert.Equal("9", PlayerPrefs.GetString("quickrace_numberoflaps"));
        Assert.Equal("Medium", PlayerPrefs.GetString("quickrace_difficulty"));
        Assert.Equal("QuickRace", PlayerPrefs.GetString("CurrentRaceType"));
        Assert.Equal("menu", PlayerPrefs.GetString("menumode"));
    }

    [Fact]
    public void HowToPlayTurnsSixPagesAndGoesBackToTheMainMenuOrThePauseMenu()
    {
        MainMenu();
        Click("How_To_Play");
        Assert.True(Shown("HowToPlay_1_Text"));
        Assert.False(Shown("HowToPlay_ArrowPrevious"));
        for (int i = 0; i < 6; i++) Key(KeyCode.RightArrow);
        Assert.True(Shown("HowToPlay_6_Text"));
        Assert.False(Shown("HowToPlay_5_Text"));
        Assert.False(Shown("HowToPlay_ArrowNext"));
        Key(KeyCode.LeftArrow);
        Assert.True(Shown("HowToPlay_5_Text") && Shown("HowToPlay_ArrowNext") && Shown("HowToPlay_ArrowPrevious"));
        Click("HowToPlay_Text_Back");
        Assert.True(Shown("MainMenu(Clone)"));
        PlayerPrefs.SetString("gamestate", "game");
        Click("How_To_Play");
        Click("HowToPlay_Checkbox_Back");
        Assert.True(Shown("PauseMenu(Clone)"));
        Assert.Null(Find("HowToPlayMenu(Clone)"));
    }

    [Fact]
    public void OptionsStepTheCameraDistanceSaveItOnBackAndOpenTheirPages()
    {
        MainMenu();
        Click("Options");
        Click("Options_ArrowLeft_CameraDistance");
        Click("Options_ArrowLeft_CameraDistance");
        Assert.Equal("close (Instance)", Skin("Options_Value_CameraDistance"));
        for (int i = 0; i < 3; i++) Click("Options_ArrowRight_CameraDistance");
        Assert.Equal("far (Instance)", Skin("Options_Value_CameraDistance"));
        Assert.Equal("normal", PlayerPrefs.GetString("cameradistance"));
        Key(KeyCode.Escape);
        Assert.Equal("far", PlayerPrefs.GetString("cameradistance"));
        Assert.True(Shown("MainMenu(Clone)"));
        Click("Options");
        foreach (string[] page in new[] { new[] { "Options_Text_VideoOptions", "VideoMenu(Clone)" }, new[] { "Options_Text_AudioOptions", "AudioMenu(Clone)" },
                                         new[] { "Options_Text_Controls", "ControlsMenu(Clone)" } })
        {
            Click(page[0]);
            Assert.True(Shown(page[1]));
            Assert.Null(Find("OptionsMenu(Clone)"));
            Key(KeyCode.Escape);
            Assert.True(Shown("OptionsMenu(Clone)"));
        }
    }

    [Fact]
    public void VideoPresetFillsTheOtherValuesAndApplySavesAndSetsThem()
    {
        MainMenu();
        Click("Options");
        Click("Options_Text_VideoOptions");
        Click("Vid_ArrowRight_ShadowQuality");
        Click("Vid_ArrowRight_ShadowQuality");
        Assert.Equal("ultra (Instance)", Skin("Vid_Value_ShadowQuality"));
        Click("Vid_ArrowLeft_QualityPreset");
        Assert.Equal("medium (instance)", Skin("Vid_Value_ShadowQuality"), ignoreCase: true);
        Assert.Equal("medium (instance)", Skin("Vid_Value_TextureQuality"), ignoreCase: true);
        Assert.Equal("False", PlayerPrefs.GetString("crowd"));
        Click("Vid_ArrowLeft_ScreenResolution");
        Click("Vid_Text_Apply");
        string[] applied = { "qualitypreset", "shadowquality", "texturequality", "rendertype", "antitype", "texturefiltering", "crowd", "softparticles", "vsync", "water", "ssao" };
        Assert.Equal("medium medium medium forward 2x True False False True True False", string.Join(" ", applied.Select(PlayerPrefs.GetString)));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(20f, QualitySettings.shadowDistance);
        Assert.Equal(AnisotropicFiltering.Enable, QualitySettings.anisotropicFiltering);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(1280, Screen.width);
        Assert.Equal("1280_720 (Instance)", PlayerPrefs.GetString("resolution"));
        Click("Vid_ArrowRight_RenderType");
        Click("Vid_Checkbox_VerticalSync");
        Click("Vid_Checkbox_Apply");
        Assert.Equal("deferred", PlayerPrefs.GetString("rendertype"));
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Key(KeyCode.Escape);
        Screen.SetResolution(800, 600, false);
        Click("Options_Text_VideoOptions");
        Click("Vid_ArrowLeft_ScreenResolution");
        Assert.Equal("640_480", Field<string>(Find("VideoMenu(Clone)").GetComponent<MenuManagerVideo>(), "_currentResolution"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AudioMusicSliderPlaysAtOnceAndBackSavesEveryVolume()
    {
        MainMenu();
        Click("Options");
        Click("Options_Text_AudioOptions");
        Assert.Equal(1f, Find("Aud_Slider_MusicVolume").transform.localPosition.x);
        Click("Aud_ArrowRight_MusicVolume");
        Assert.Equal(0.7f, SoundManager.Instance.AudioSourceMusic.volume, 3);
        Click("Aud_ArrowLeft_EnginesVolume");
        for (int i = 0; i < 9; i++) Click("Aud_ArrowLeft_SoundFXVolume");
        Assert.Equal(-4f, Find("Aud_Slider_SoundFXVolume").transform.localPosition.x);
        Click("Aud_ArrowLeft_StadiumAnnouncerVolume");
        Click("Aud_Text_Back");
        Assert.Equal("0.7", PlayerPrefs.GetString("musicvolume"));
        Assert.Equal("2", PlayerPrefs.GetString("musicvolumesliderpos"));
        Assert.Equal("0.1", PlayerPrefs.GetString("soundfxvolume"));
        Assert.Equal("-4", PlayerPrefs.GetString("soundfxvolumesliderpos"));
        Assert.Equal("0.1", PlayerPrefs.GetString("enginesvolume"));
        Assert.Equal("-4", PlayerPrefs.GetString("enginesvolumesliderpos"));
        Assert.Equal("0.9", PlayerPrefs.GetString("stadiumvolume"));
        Assert.Equal("4", PlayerPrefs.GetString("stadiumvolumevolumesliderpos"));
        AudioClip clip = new AudioClip();
        SoundManager.Instance.PlaySoundFX(clip);
        Assert.Equal(0.1f, Host.LastVolume(SoundManager.Instance.audio), 3);
        Click("Options_Text_AudioOptions");
        Assert.Equal(4f, Find("Aud_Slider_StadiumAnnouncerVolume").transform.localPosition.x);
    }

    [Fact]
    public void ControlsPopupClosesOnEscapeBeforeTheOptionsReturn()
    {
        MainMenu();
        Click("Options");
        Click("Options_Text_Controls");
        Assert.False(Shown("Con_Popup_NA"));
        Click("Con_Text_Customise");
        Assert.True(Shown("Con_Popup_NA"));
        Key(KeyCode.Escape);
        Assert.False(Shown("Con_Popup_NA"));
        Assert.True(Shown("ControlsMenu(Clone)"));
        Click("Con_Text_Customise");
        Click("Con_Text_Back");
        Assert.True(Shown("Con_Popup_NA"));
        Key(KeyCode.Return);
        Assert.False(Shown("Con_Popup_NA"));
        Assert.True(Shown("ControlsMenu(Clone)"));
        Key(KeyCode.Escape);
        Assert.True(Shown("OptionsMenu(Clone)"));
        Assert.Null(Find("ControlsMenu(Clone)"));
    }

    [Fact]
    public void TruckSelectionStartsOneSessionOfNineTrucksAndOpensTheShop()
    {
        Host.LoadLevel("TruckSelection");
        Key(KeyCode.LeftArrow);
        Assert.Equal("Max Diesel", Find("Text_DriverName").GetComponent<TextMesh>().text);
        Key(KeyCode.RightArrow);
        Assert.Equal("Sandy Dunes", Find("Text_DriverName").GetComponent<TextMesh>().text);
        Assert.Equal(Find("Transform_Blue").transform.position, Camera.main.transform.position);
        Key(KeyCode.Escape);
        Assert.Equal("Menu", Host.Level);
        Assert.Empty(Host.Errors);
        string first = NewSession(3);
        string second = NewSession(2);
        Assert.Equal("Shop", Host.Level);
        Assert.Equal("blue", PlayerPrefs.GetString("quickrace_playercolour"));
        Assert.NotEqual(first, second);
        Assert.Equal(1, Count("select count(*) from racesession where racetype = 'QuickRace'"));
        Assert.Equal(0, Count("select count(*) from trucksessiondata where sessionid = '" + first + "'"));
        Assert.Equal(9, Count("select count(*) from trucksessiondata t join truckdriver d on d.truckcolor = t.color and d.drivername = t.drivername where sessionid = '" + second + "'"));
        Assert.Equal(5000L, Sql("select currentmoney from trucksessiondata where playertype = 'Human' and color = 'blue'"));
        Assert.Equal(2, Count("select numberofraces from racesession"));
    }
}
