using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void DatabaseStandingsDriversAffordableItemsTiersAndSessionSweep()
    {
        string session = Database.CreateNewSessionId("QuickRace", 2);
        Database.AddTruckSessionData(new TruckSessionData(session, TruckColor.Red, "AI", "Blaze Torque", 300, 0, 0));
        Database.AddTruckSessionData(new TruckSessionData(session, TruckColor.Blue, "Human", "Sandy Dunes", 5000, 0, 0));
        Database.AddRaceResult(new RaceResult(null, TruckColor.Red, session, 1, 9, 1, 2500, 60000));
        Database.AddRaceResult(new RaceResult(null, TruckColor.Red, session, 2, 9, 2, 1800, 60000));
        Database.AddRaceResult(new RaceResult(null, TruckColor.Blue, session, 1, 8, 2, 3000, 61000));
        var standings = Database.GetRaceStandings(session);
        Assert.Equal(new[] { TruckColor.Red, TruckColor.Blue }, standings.Select(s => s.TruckColor).ToArray());
        Assert.Equal(new[] { 4, 3 }, standings.Select(s => s.Points).ToArray());
        Assert.Equal("Blaze Torque", standings[0].DriverName);

        Assert.Equal("Skye Bounce", Database.GetTruckDriverName("LIGHTBLUE"));
        Assert.Equal("Sandy Dunes", Database.GetDriverName(session, TruckColor.Blue));
        Database.InsertTruckDriver(TruckColor.Orange, "Olive Gear");
        Assert.Contains(Database.GetTruckDrivers(), d => d.TruckColor == TruckColor.Orange && d.DriverName == "Olive Gear");
        Assert.Equal(10, Database.GetTruckDrivers().Count);

        Assert.Equal(16, Database.GetRandomAffordableItem(TruckColor.Red, session).ItemId);
        Database.BuyItem(TruckColor.Red, session, 16, "equipped", false);
        Assert.Equal(0, Database.GetRandomAffordableItem(TruckColor.Red, session).ItemId);

        Database.BuyItem(TruckColor.Blue, session, 1, "equipped", true);
        Database.BuyItem(TruckColor.Blue, session, 5, "equipped", true);
        Database.BuyItem(TruckColor.Blue, session, 2, "equipped", true);
        Assert.Equal("owned", Database.GetTruckUpgradeItemStatus(session, TruckColor.Blue, 1));
        Database.EquipItem(TruckColor.Blue, session, 1);
        Assert.Equal("equipped", Database.GetTruckUpgradeItemStatus(session, TruckColor.Blue, 1));
        Assert.Equal("owned", Database.GetTruckUpgradeItemStatus(session, TruckColor.Blue, 2));
        Assert.Equal("equipped", Database.GetTruckUpgradeItemStatus(session, TruckColor.Blue, 5));
        Assert.Equal(3100, Database.GetDriverMoney(session, TruckColor.Blue));

        string other = Database.CreateNewSessionId("Championship", 5);
        Database.AddTruckSessionData(new TruckSessionData(other, TruckColor.Red, "AI", "Blaze Torque", 5000, 0, 0));
        Database.AddTruckSessionData(new TruckSessionData("gone", TruckColor.Red, "AI", "Blaze Torque", 5000, 0, 0));
        Database.DeleteAllSessionData("QuickRace");
        Assert.Equal(other, Sql("select group_concat(sessionid) from racesession"));
        Assert.Equal(other, Sql("select group_concat(sessionid) from trucksessiondata"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UtilsResolutionsBytesColoursNumbersAndAssetFolders()
    {
        Utils.SetResolution("1920_1080 (Instance)");
        Assert.Equal(1920, Screen.width);
        Assert.Equal("1920_1080 (Instance)", PlayerPrefs.GetString("resolution"));
        Utils.SetResolution("800_600");
        Assert.Equal(1080, Screen.height);
        Assert.Equal("1920_1080 (Instance)", PlayerPrefs.GetString("resolution"));

        Assert.Equal("Monster ü", Utils.GetString(Utils.GetBytes("Monster ü")));
        Assert.Equal(TruckColor.LightBlue, Utils.GetTruckColorFromString("lightBLUE"));
        Assert.Empty(Host.Errors);
        Assert.Equal(TruckColor.Black, Utils.GetTruckColorFromString("pink"));
        Assert.Single(Host.Errors);
        Assert.True(Utils.IsNumeric("42"));
        Assert.False(Utils.IsNumeric("4.2"));
        Assert.Equal(11, Utils.GetAtPath<AudioClip>("Resources/Music").Length);
        Assert.Empty(Utils.GetAtPath<Material>("Resources/Music"));
    }
}
