/*
 * Checks the shop after NewSession: starting money, category switching, buying and equipping aero
 * items, nitro refills up to their cap, and starting the race. Money is read from the names of
 * MoneyHolder's children, and the saved state is read from the database with SQL.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    private static string Money()
    {
        // Joins the child names in order, so the displayed amount reads as a string such as
        // "5000".
        return string.Concat(Find("MoneyHolder").transform.Cast<Transform>().Select(t => t.name));
    }

    private static string Status(int item)
    {
        return (string)Sql("select upgradestatus from trucksessionupgradedata where color = 'blue' and itemid = " + item);
    }

    [Fact]
    public void ShopSwitchesCategoriesBuysEquipsCapsRefillsAndStartsTheRace()
    {
        NewSession(1);
        Assert.Equal("Shop", Host.Level);
        Assert.Equal("5000", Money());
        Assert.Equal(8, Count("select count(distinct color) from trucksessionupgradedata where upgradestatus = 'equipped'"));
        // For every colour, 5000 minus the total cost of its upgrades must equal its current
        // money, and no colour may be below zero.
        Assert.Equal(0, Count("select count(*) from trucksessiondata t where currentmoney < 0 or 5000 - currentmoney != " +
            "(select coalesce(sum(cost), 0) from trucksessionupgradedata d join truckupgradeitem i on i.itemid = d.itemid where d.color = t.color)"));
        Vector3[] parked = Host.Objects().Where(g => g.GetComponent<MonsterTruck>() != null).Select(g => g.transform.position).ToArray();
        Assert.Equal(9, parked.Length);

        Click("Container_Category_Aero");
        Assert.True(Shown("Upgrades_Aero"));
        Assert.False(Shown("Upgrades_Engine"));
        Click("Item_14");
        Assert.Equal("Front Air Dam", Find("Text_Description").GetComponent<TextMesh>().text);
        Assert.Equal("buy (Instance)", Skin("Text_BuyEquip"));
        Click("Container_BuyEquip");
        Host.Frame();
        Assert.Equal("equipped", Status(14));
        // Buying item 14 costs 1200 (5000 to 3800), and the bought item is equipped at once.
        Assert.Equal("3800", Money());
        Click("Item_13");
        Click("Container_BuyEquip");
        // Equipping item 13 sets item 14 back to owned; equipping 14 again costs nothing, leaving
        // 3200 after item 13 cost 600.
        Assert.Equal("owned", Status(14));
        Click("Item_14");
        Assert.Equal("equip (Instance)", Skin("Text_BuyEquip"));
        Click("Container_BuyEquip");
        Assert.Equal("equipped", Status(14));
        Assert.Equal("owned", Status(13));
        Assert.Equal(3200L, Sql("select currentmoney from trucksessiondata where color = 'blue'"));

        Click("Container_Category_NitrousFuel");
        Assert.False(Shown("Item_43"));
        Click("Item_40");
        Click("Container_BuyEquip");
        // Item 43, the refill, only appears once item 40 is bought; item 44 stays hidden.
        Assert.True(Shown("Item_43"));
        Assert.False(Shown("Item_44"));
        Sql("update trucksessiondata set nitrorefills3L = 9 where color = 'blue'");
        for (int i = 0; i < 2; i++)
        {
            Click("Item_43");
            Click("Container_BuyEquip");
        }
        // Two refill purchases starting from 9 end at 10, so the refill count is capped at 10;
        // money falls from 3200 to 2100.
        Assert.Equal(10L, Sql("select nitrorefills3L from trucksessiondata where color = 'blue'"));
        Assert.Equal(2100L, Sql("select currentmoney from trucksessiondata where color = 'blue'"));

        // Shop actions must not move any of the nine parked trucks.
        Assert.Equal(parked, Host.Objects().Where(g => g.GetComponent<MonsterTruck>() != null).Select(g => g.transform.position).ToArray());
        PlayerPrefs.SetString("quickrace_numberoflaps", "4");
        Click("Container_Race");
        Assert.Equal("TrackBase", Host.Level);
        Assert.Empty(Host.Errors);
    }
}
