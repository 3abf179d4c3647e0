/*
 * Checks single game components directly: SoundManager volumes and music, the truck's layered
 * engine sounds, and track pieces (sun shadows, scenery culling, waypoint gizmos and the start
 * light rig). Each test sets PlayerPrefs or scene state first, then triggers the component by a
 * call or by stepping frames through Host, and reads the result back. Race() from GameTest sets up
 * a race and returns its GameManagerMTR.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PieceTests : GameTest
{
    [Fact]
    public void SoundManagerPlaysAtTheSavedVolumesPausesMusicAndPicksASong()
    {
        // Volumes are stored as strings in PlayerPrefs and are only read when UpdateSoundVolumes
        // runs, so they must be set before that call.
        PlayerPrefs.SetString("soundfxvolume", "0.5");
        PlayerPrefs.SetString("stadiumvolume", "0.3");
        SoundManager sounds = SoundManager.Instance;
        sounds.UpdateSoundVolumes();
        AudioClip clip = new AudioClip { name = "clip" };
        sounds.PlaySoundFX(clip);
        // Sound effects use the soundfxvolume value, while the announcer and crowd clips below
        // both use the stadium value of 0.3.
        Assert.Equal(0.5f, Host.LastVolume(sounds.audio));
        sounds.PlayAnnouncerSound(clip);
        Assert.Equal(0.3f, Host.LastVolume(sounds.audio));
        sounds.PlayCroudSound(clip);
        Assert.Equal(0.3f, Host.LastVolume(sounds.audio));
        sounds.PlayRandomSong();
        // The pattern accepts only Song1 through Song10, so a clip named Song0 or Song11 fails.
        Assert.Matches("^Song([1-9]|10)$", sounds.AudioSourceMusic.clip.name);
        // The music volume is compared to three decimal places because it is a float.
        Assert.Equal(0.6f, sounds.AudioSourceMusic.volume, 3);
        sounds.PauseMusic();
        Assert.False(sounds.AudioSourceMusic.isPlaying);
        sounds.UnPauseMusic();
        Assert.True(sounds.AudioSourceMusic.isPlaying);
    }

    [Fact]
    public void TruckEngineLayersFollowTheSpeed()
    {
        Race();
        // 3.1 seconds is just past the three-second countdown that RaceTests checks, so the
        // throttle input below is acted on.
        Wait(3.1f);
        AudioSource[] sources = GameManagerMTR.Instance.LocalClientTruck.GetComponents<AudioSource>();
        AudioSource idle = sources.First(s => s.clip.name == "truck_Idle");
        AudioSource high = sources.First(s => s.clip.name == "truck_High");
        Assert.True(idle.volume > high.volume);
        Host.SetAxis("Vertical", 1);
        Wait(4);
        Assert.True(high.volume > idle.volume);
        Assert.True(high.pitch > 0.2f);
    }

    [Fact]
    public void TrackPiecesLightShadowsHideSceneryAndDrawWaypoints()
    {
        GameManagerMTR race = Race();
        Light sun = Find("Sun").light;
        Assert.Equal(LightShadows.Soft, sun.shadows);
        PlayerPrefs.SetString("shadowquality", "medium");
        // InitialiseEnvironment rereads shadowquality, so each new setting only takes effect after
        // this call.
        race.InitialiseEnvironment();
        Assert.Equal(LightShadows.Hard, sun.shadows);
        PlayerPrefs.SetString("shadowquality", "low");
        race.InitialiseEnvironment();
        Assert.Equal(LightShadows.None, sun.shadows);

        Transform truck = race.LocalClientTruck.transform;
        // The trees are hidden with the truck at z = 40 and shown again at z = 20; Host.Frame lets
        // the visibility check run after each move.
        truck.position = new Vector3(40, 0.5f, 40);
        Host.Frame();
        Assert.False(Find("Scenery_Trees").renderer.enabled);
        truck.position = new Vector3(40, 0.5f, 20);
        Host.Frame();
        Assert.True(Find("Scenery_Trees").renderer.enabled);

        Assert.Equal(9, Host.DrawGizmos().Count);

        Assert.False(Shown("LightRig_RedAmbient"));
        // _timeOfDay is private, so reflection sets it to Night before the light rig is switched
        // and its ambient lights are checked.
        typeof(GameManagerMTR).GetField("_timeOfDay", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(race, TimeOfTheDay.Night);
        Find("LightRig").GetComponent<LightRigController>().SetGreen();
        Assert.True(Shown("LightRig_GreenAmbient"));
        Assert.False(Shown("LightRig_RedAmbient"));
        Find("LightRig").GetComponent<LightRigController>().SetRed();
        Assert.True(Shown("LightRig_RedAmbient"));
    }
}
