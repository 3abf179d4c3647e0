/*
 * Runs the whole game from Program.Main on a scripted list of console commands (wait, key, click,
 * axis, show, quit) and checks the captured output. The log must show the levels loading in order
 * TruckSelection, Shop, TrackBase, then Menu again. It must also contain a truck_High engine
 * volume, and the final prefs file must hold menumode=menu.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void TypedInputGoesFromTheIntroThroughARaceBackToTheMenu()
    {
        // Deleting the prefs file makes the final check see only what this run wrote.
        File.Delete("playerprefs.txt");
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetIn(new StringReader("wait 15\nkey Return\nwait 1\nkey Left\nwait 0.2\nkey Left\nwait 0.2\nclick QuickRace_Text_Race\nwait 3\n" +
                                       "key Return\nwait 1\nclick Container_Race\nwait 5\naxis Vertical 1\nwait 3\nshow\nwait 100\nshow\nquit\n"));
        Console.SetOut(printed);
        try
        {
            Program.Main();
        }
        finally
        {
            // Restored in finally, so a failing run does not leave later tests reading the
            // scripted input or writing into the captured log.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        string log = printed.ToString();
        int race = log.IndexOf("Loading level TrackBase");
        Assert.True(log.IndexOf("Loading level TruckSelection") < log.IndexOf("Loading level Shop") && log.IndexOf("Loading level Shop") < race);
        Assert.True(race > 0 && log.IndexOf("Loading level Menu", race) > race);
        Assert.Matches(@"\(truck_High at 0\.\d+\)", log);
        // Only the text after the last Menu level line is searched, so Race_Session must appear
        // once the game is back at the menu.
        Assert.Contains("Race_Session", log.Substring(log.LastIndexOf("Level Menu")));
        Assert.Contains("menumode=menu", File.ReadAllText("playerprefs.txt"));
        Assert.Empty(Host.Errors);
    }
}
