/*
 * Drives full races on TrackBase and checks them through frame stepping, key and axis input,
 * private fields set by reflection, and SQL reads of the saved session. The tests cover the start
 * countdown and lights, truck driving, fuel, nitro, damage, upgrades, pit stops, the finish and
 * results, and the pause and options menus. Most tests start a session with NewSession or Race and
 * write the lap count to PlayerPrefs before loading the level, because the level reads that
 * setting as it loads. After the level loads, Wait(3.1f) gets past the three-second countdown, so
 * driving input counts from then on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// Matches by clip name with the truck_ prefix added; sources without a clip are skipped
    /// instead of throwing.
    /// </summary>
    private static AudioSource Source(GameObject truck, string clip)
    {
        return truck.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "truck_" + clip);
    }

    private static void SetFuel(MonsterTruck truck, float fuel)
    {
        // _fuel is private, so reflection writes it directly without going through fuel use.
        typeof(MonsterTruck).GetField("_fuel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(truck, fuel);
    }

    private static void RunUntil(System.Func<bool> done, float seconds)
    {
        // Steps at most seconds * 60 frames, so 10 seconds is 600 frames, and stops as soon as
        // done returns true. Callers still assert the condition afterwards, because a timeout ends
        // the loop silently.
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
    }

    [Fact]
    public void LightsTurnGreenAndTheRaceStartsAfterTheCountdown()
    {
        GameManagerMTR race = Race();
        Assert.Equal(RaceStatus.RaceCountdown, race.RaceStatus);
        Assert.Equal("lightrig_redon (Instance)", Skin("LightRig_Red"));
        Assert.Equal("lightrig_greenoff (Instance)", Skin("LightRig_Green"));
        // 2.9 seconds is still in the countdown and 3.1 is past it, which pins the start to three
        // seconds.
        Wait(2.9f);
        Assert.Equal(RaceStatus.RaceCountdown, race.RaceStatus);
        Wait(0.2f);
        Assert.Equal(RaceStatus.RaceStarted, race.RaceStatus);
        Assert.Equal("lightrig_redoff (Instance)", Skin("LightRig_Red"));
        Assert.Equal("lightrig_greenon (Instance)", Skin("LightRig_Green"));
        // Without the night setting used in PieceTests, the green ambient light stays hidden when
        // the lights turn green.
        Assert.False(Shown("LightRig_GreenAmbient"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerTruckSpeedsUpOnFuelBurnsNitroAndLosesHealthOnABarrier()
    {
        // Item 40 is bought and equipped for the blue truck, and the lap count is set before the
        // level loads.
        Database.BuyItem(TruckColor.Blue, NewSession(1), 40, "equipped", true);
        PlayerPrefs.SetString("quickrace_numberoflaps", "1");
        Host.LoadLevel("TrackBase");
        MonsterTruck truck = PlayerTruck;
        Host.SetAxis("Horizontal", 1);
        Wait(3.1f);
        Assert.Equal(90f, truck.transform.eulerAngles.y, 3);
        Host.SetAxis("Horizontal", 0);
        MonsterTruck[] ais = Host.Objects().Select(g => g.GetComponent<MonsterTruck>()).Where(t => t != null && t.AIControlled).ToArray();
        // AI max speed is _topSpeed / 10 * 0.7; for example, a _topSpeed of 200 gives 14.
        Assert.Equal(ais[0]._topSpeed / 10 * 0.7f, ais[0].GetComponent<AutonomousVehicle>().MaxSpeed, 3);
        // Waits up to 10 seconds for every AI truck to pass x = 30, so they are out of the way
        // before the player truck is moved onto the track.
        RunUntil(() => ais.All(t => t.transform.position.x > 30), 10);
        Assert.True(truck.NitrousToStartRace);
        truck.transform.position = new Vector3(-2, 0.5f, 0);
        // Yaw 90 points the truck along +x, so the velocity check reads velocity.x.
        truck.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        Host.SetAxis("Vertical", 1);
        Wait(1);
        Assert.InRange(truck.rigidbody.velocity.x, 6f, 10f);
        Assert.True(truck.FuelTankRemaining < 60);
        Key(KeyCode.RightArrow);
        Host.Frame();
        // A single RightArrow press turns 1.5 degrees in one frame: from 90 to 91.5.
        Assert.Equal(91.5f, truck.transform.eulerAngles.y, 3);
        Key(KeyCode.LeftArrow);
        Host.Frame();
        Host.Press("Nitro");
        Host.Frame();
        Assert.True(Source(truck.gameObject, "NitroSound").volume > 0);
        Host.Release("Nitro");
        Host.Frame();
        // Releasing Nitro silences its sound on the next frame.
        Assert.Equal(0f, Source(truck.gameObject, "NitroSound").volume);
        float health = truck.Health;
        RunUntil(() => truck.Health < health, 10);
        // Health must drop by at least one point but stay above zero, and the hit happens between
        // x = 95 and 100.
        Assert.InRange(truck.Health, 1f, health - 1);
        Assert.InRange(truck.transform.position.x, 95f, 100f);
        Host.Press("Reset");
        Host.Frame();
        // Reset puts the truck at (80, 0, 0) with yaw 0, and it keeps driving along +z, which the
        // next check shows.
        Assert.Equal(new Vector3(80, 0, 0), truck.transform.position);
        Assert.Equal(0f, truck.transform.eulerAngles.y, 3);
        Wait(0.1f);
        Assert.True(truck.transform.position.z > 0);
        health = truck.Health;
        float aiHealth = ais[0].Health;
        // Moving the AI truck onto the player truck forces a collision that must damage both of
        // them.
        ais[0].transform.position = truck.transform.position;
        Host.Frame();
        Assert.True(truck.Health < health && ais[0].Health < aiHealth);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EquippedUpgradesApplyAtTheStartAndAnEmptyTankRollsToAStop()
    {
        string session = NewSession(1);
        // Items 4, 27, 39 and 49 are equipped before loading; the checks below read their effects
        // as 240 top speed, 120 fuel and 0.5 suspension distance.
        foreach (int item in new[] { 4, 27, 39, 49 }) Database.BuyItem(TruckColor.Blue, session, item, "equipped", false);
        PlayerPrefs.SetString("quickrace_numberoflaps", "9");
        Host.LoadLevel("TrackBase");
        Wait(3.1f);
        MonsterTruck truck = PlayerTruck;
        Assert.Equal(240f, truck._topSpeed);
        Assert.Equal(120f, truck.FuelTankRemaining);
        Assert.Equal(0.5f, truck.GetComponent<WheelCollider>().suspensionDistance, 3);
        truck.UpdateDamage(-10);
        // A -10 update leaves 96 health, and -500 stops at 0 instead of going negative.
        Assert.Equal(96f, truck.Health, 3);
        truck.UpdateDamage(-500);
        Assert.Equal(0f, truck.Health);

        // With 24.5 fuel, the low-fuel warning must play within two seconds of driving, and it
        // must come from exactly one source.
        SetFuel(truck, 24.5f);
        truck.transform.position = new Vector3(0, 0.5f, -80);
        Host.SetAxis("Vertical", 1);
        Wait(2);
        AudioSource[] sources = truck.GetComponents<AudioSource>();
        Assert.Single(sources, s => Host.LastClip(s) != null && Host.LastClip(s).name == "truck_LowFuelWarning");
        Assert.InRange(truck.rigidbody.velocity.magnitude, 10f, 12.1f);
        Wait(50);
        // After 50 more seconds the tank is empty and the truck has stopped completely.
        Assert.Equal(0f, truck.FuelTankRemaining);
        Assert.Equal(0f, truck.rigidbody.velocity.magnitude);
    }

    [Fact]
    public void PitStopSendsMechanicsRefuelsRepairsAndRefillsNitroThenTheyGoHome()
    {
        string session = NewSession(1);
        Database.BuyItem(TruckColor.Blue, session, 40, "equipped", true);
        // One nitro refill is bought; the database count of zero after refueling shows it was used
        // in the pit.
        Database.BuyNitroRefill(TruckColor.Blue, session, 43, true);
        PlayerPrefs.SetString("quickrace_numberoflaps", "1");
        Host.LoadLevel("TrackBase");
        Wait(3.1f);
        MonsterTruck truck = PlayerTruck;
        Host.SetAxis("Vertical", 1);
        Host.Press("Nitro");
        Wait(1);
        Host.Release("Nitro");
        Host.SetAxis("Vertical", 0);
        truck.UpdateDamage(-50);
        SetFuel(truck, 10);
        Host.Frame();
        // The low-fuel warning plays at full volume here; after soundfxvolume is set to 0.5 and
        // UpdateVolumeSettings runs, it plays at 0.5.
        AudioSource warning = truck.GetComponents<AudioSource>().First(s => Host.LastClip(s) != null && Host.LastClip(s).name == "truck_LowFuelWarning");
        Assert.Equal(1f, Host.LastVolume(warning));
        float fuel = truck.FuelTankRemaining;
        GarageManager garage = Object.FindObjectOfType(typeof(GarageManager)) as GarageManager;
        // The pit used is the blue GarageManager, because the test truck is blue; FindObjectOfType
        // is only a fallback.
        foreach (GameObject go in Host.Objects().Where(g => g.GetComponent<GarageManager>() != null))
            if (go.GetComponent<GarageManager>().TruckColor == TruckColor.Blue) garage = go.GetComponent<GarageManager>();
        truck.transform.position = garage.transform.Find("Garage_ColliderZone").position;
        Host.Frame();
        Assert.True(truck.InPitArea);
        // Entering the pit zone spawns two mechanic clones at once, and refueling starts within
        // five seconds.
        Assert.Equal(2, Host.Objects().Count(g => g.name == "Mechanic(Clone)"));
        RunUntil(() => truck.Refueling, 5);
        Assert.True(truck.Refueling);
        Assert.Equal(0L, Sql("select nitrorefills3L from trucksessiondata where color = 'blue'"));
        Wait(4);
        Assert.Equal(2, truck.Mechanics.Count);
        Assert.Equal(100f, truck.Health);
        Assert.True(truck.FuelTankRemaining > fuel);
        // End Pitstop stops refueling and plays the repair-complete sound.
        Host.Press("End Pitstop");
        Host.Frame();
        Host.Release("End Pitstop");
        Assert.False(truck.Refueling);
        Assert.Contains(truck.GetComponents<AudioSource>(), s => Host.LastClip(s) != null && Host.LastClip(s).name == "truck_RepairCompleteSound");
        PlayerPrefs.SetString("soundfxvolume", "0.5");
        truck.GetComponent<TruckSoundController>().UpdateVolumeSettings();
        SetFuel(truck, 10);
        Host.Frame();
        Assert.Equal(0.5f, Host.LastVolume(warning));
        // The mechanics walk back and are destroyed; both the truck's list and the scene must end
        // up empty.
        RunUntil(() => truck.Mechanics.Count == 0, 10);
        Host.Frame();
        Assert.Empty(truck.Mechanics);
        Assert.Equal(0, Host.Objects().Count(g => g.name == "Mechanic(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FirstTruckToCompleteTheLapsEndsTheRaceRecordsItAndMovesOn()
    {
        GameManagerMTR race = Race(2);
        string session = PlayerPrefs.GetString("currentsessionid");
        // Each garage zone is found through its parent GarageManager's colour: blue is the local
        // truck's and red is another truck's.
        GameObject localZone = Host.Objects().First(g => g.name == "Garage_ColliderZone" && g.transform.parent.GetComponent<GarageManager>().TruckColor == TruckColor.Blue);
        GameObject otherZone = Host.Objects().First(g => g.name == "Garage_ColliderZone" && g.transform.parent.GetComponent<GarageManager>().TruckColor == TruckColor.Red);
        Assert.Equal("garage_innerwall_red (Instance)", otherZone.transform.parent.Find("Garage_innerwall").renderer.material.name);
        Wait(0.3f);
        // After 0.3 seconds the other garage zone is fully opaque while the local one is not.
        Assert.Equal(1f, otherZone.renderer.material.color.a);
        Assert.NotEqual(1f, localZone.renderer.material.color.a);
        Host.SetAxis("Vertical", 1);
        RunUntil(() => race.RaceStatus == RaceStatus.RaceFinished, 60);
        Assert.Equal(RaceStatus.RaceFinished, race.RaceStatus);
        Assert.True(race.LocalClientTruck.rigidbody.velocity.magnitude > 10);
        MonsterTruck winner = Host.Objects().Select(g => g.GetComponent<MonsterTruck>()).First(t => t != null && t.LapsDone == 1);
        Assert.True(winner.AIControlled);
        Assert.True(winner.BestLapTimeMilliseconds > 5000);
        string colour = winner.GetColor().ToString().ToLower();
        // One finished race writes a result row for each of the nine trucks. The winner gets
        // position 1 and 5000 earnings, and the session moves on to race 2.
        Assert.Equal(9, Count("select count(*) from raceresult where sessionracenumber = 1 and sessionid = '" + session + "'"));
        Assert.Equal(1L, Sql("select position from raceresult where color = '" + colour + "'"));
        Assert.Equal(5000L, Sql("select totalearnings from trucksessiondata where color = '" + colour + "'"));
        Assert.Equal(2L, Sql("select currentracenumber from racesession"));
        Assert.Equal("cup_gold (Instance)", Skin("Podium_Cup"));
        Assert.Equal("mechanic_" + colour + " (Instance)", Skin("Podium_Mechanic"));
        Assert.Equal("hold cup idle", Host.LastAnimation(Find("Podium_1").animation));
        // The expected animation name is spelled as the game uses it.
        Assert.Equal("hold cub celebrate", Host.LastAnimation(Find("Podium_2").animation));
        Assert.Equal("cup_bronze (Instance)", Find("Podium_3").transform.Find("Podium_Cup").renderer.material.name);
        float alpha = localZone.renderer.material.color.a;
        // The zone alpha stays frozen after the finish. At 4.8 seconds the truck has stopped, its
        // first four audio sources are silent and the level is unchanged; 0.3 seconds later it has
        // moved to Shop.
        Wait(4.8f);
        Assert.Equal(alpha, localZone.renderer.material.color.a);
        Assert.Equal(0f, race.LocalClientTruck.rigidbody.velocity.magnitude);
        Assert.All(race.LocalClientTruck.GetComponents<AudioSource>().Take(4), s => Assert.Equal(0f, s.volume));
        Assert.Equal("TrackBase", Host.Level);
        Wait(0.3f);
        Assert.Equal("Shop", Host.Level);
        Click("Container_Race");
        Assert.Equal("TrackBase", Host.Level);
        // With menumode set to intro, finishing the second race returns to Menu and sets menumode
        // back to menu; two races of nine results each give 18 rows.
        PlayerPrefs.SetString("menumode", "intro");
        RunUntil(() => GameManagerMTR.Instance.RaceStatus == RaceStatus.RaceFinished, 60);
        Wait(5.1f);
        Assert.Equal("Menu", Host.Level);
        Assert.Equal("menu", PlayerPrefs.GetString("menumode"));
        Assert.Equal(18, Count("select count(*) from raceresult"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EscapePausesResumeUndoesItAndQuitReturnsToTheMenu()
    {
        GameManagerMTR race = Race();
        Wait(3.1f);
        GameObject truck = race.LocalClientTruck;
        Key(KeyCode.Escape);
        Assert.True(race.Paused);
        // Pausing sets timeScale to 0, stops the music and mutes the engine; Resume restores all
        // three.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(SoundManager.Instance.AudioSourceMusic.isPlaying);
        Assert.Equal(0f, Source(truck, "Idle").volume);
        Assert.True(Shown("PauseMenu(Clone)"));
        Click("Pause_Text_Resume");
        Assert.False(race.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(SoundManager.Instance.AudioSourceMusic.isPlaying);
        Host.Frame();
        // The pause menu clone is destroyed one frame after Resume, not at once.
        Assert.Null(Find("PauseMenu(Clone)"));
        Assert.True(Source(truck, "Idle").volume > 0);
        Key(KeyCode.Escape);
        Click("Pause_Text_Quit");
        Assert.True(Shown("Pause_Popup"));
        // With the quit popup open, Escape closes only the popup and leaves the pause menu
        // showing.
        Key(KeyCode.Escape);
        Assert.False(Shown("Pause_Popup"));
        Assert.True(Shown("PauseMenu(Clone)"));
        Assert.Equal("TrackBase", Host.Level);
        PlayerPrefs.SetString("menumode", "intro");
        Click("Pause_Text_Quit");
        Click("Pause_Popup_Text_Ok");
        // Confirming quit loads Menu, restores timeScale to 1, sets menumode to menu and clears
        // GameManagerMTR.Instance.
        Assert.Equal("Menu", Host.Level);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("menu", PlayerPrefs.GetString("menumode"));
        Assert.Null(GameManagerMTR.Instance);
    }

    [Fact]
    public void OptionsInARaceReachTheRaceCameraAndTheCrowd()
    {
        GameManagerMTR race = Race();
        Wait(3.1f);
        Assert.True(Shown("Crowd"));
        Key(KeyCode.Escape);
        Click("Pause_Text_Options");
        Assert.False(Shown("Background"));
        Click("Options_ArrowLeft_CameraDistance");
        // One left-arrow click sets the private _cameraDistance to 6, which the test reads with
        // Field.
        Assert.Equal(6f, Field<float>(race, "_cameraDistance"));
        Click("Options_Text_VideoOptions");
        Click("Vid_Checkbox_Crowd");
        Click("Vid_Text_Apply");
        // Applying the video options with the crowd box clicked hides the crowd but leaves the
        // water showing.
        Assert.False(Shown("Crowd"));
        Assert.True(Shown("Water"));
        Key(KeyCode.Escape);
        // Two Escapes step back out of the options screens to a single pause menu, and the game
        // stays paused.
        Key(KeyCode.Escape);
        Assert.True(Shown("PauseMenu(Clone)"));
        Assert.Single(Host.Objects(), g => g.name == "PauseMenu(Clone)");
        Assert.True(race.Paused);
    }
}
