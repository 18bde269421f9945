/*
 * Loads the mod once through the stub host, then checks two things. Crafted names read back should
 * carry one leading star. The private workshop pick, called by reflection, should skip starred
 * items, give null for unassigned or empty categories, check town culture only when a town is
 * given, and favour cheaper items.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace NoCraftedItemSelling.Tests;

public class ModTests
{
    // Once, as the game does: loading twice would stack the patches.
    static ModTests()
    {
        MBSubModuleBase.LoadModule(Path.Combine(AppContext.BaseDirectory, "SubModule.xml"));
    }

    static readonly ItemCategory Swords = new ItemCategory();

    /// <summary>
    /// A fresh behavior is built on each call, so each pick sees only the items passed in.
    /// </summary>
    static ItemObject Pick(ItemCategory category, Town town, params ItemObject[] items) =>
        (ItemObject)typeof(WorkshopsCampaignBehavior).GetMethod("GetRandomItemAux", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(new WorkshopsCampaignBehavior(items), new object[] { category, town });

    [Fact]
    public void LoadingPatchesGetterSetterAndWorkshopPick()
    {
        // Harmony counts patched methods across the whole process, so the exact 3 holds only while
        // nothing else is patched.
        Assert.Equal(3, Harmony.GetAllPatchedMethods().Count());
    }

    [Theory]
    [InlineData("Fine Sword", "*Fine Sword")]
    [InlineData("*Fine Sword", "*Fine Sword")]
    [InlineData(null, "*Crafted Weapon")]
    public void CraftedNameCarriesOneStar(string name, string expected)
    {
        var crafting = new Crafting("Crafted Weapon");
        // The null case never calls the setter, so the default name from the constructor must also
        // come back starred.
        if( name != null )
        {
            crafting.CraftedWeaponName = name;
        }
        Assert.Equal(expected, crafting.CraftedWeaponName);
    }

    [Fact]
    public void WorkshopsNeverPickStarredItems()
    {
        var plain = new ItemObject("Iron Sword", 100, Swords);
        Assert.All(Enumerable.Range(0, 200), i => Assert.Same(plain, Pick(Swords, new Town(), new ItemObject("*Fine Sword", 100, Swords), plain)));
    }

    [Fact]
    public void UnassignedOrEmptyCategoryGivesNull()
    {
        var unassigned = DefaultItemCategories.Unassigned;
        Assert.Null(Pick(unassigned, null, new ItemObject("Iron Sword", 100, unassigned)));
        // The fresh category holds no items, and the stub's own dictionary lookup would throw
        // KeyNotFoundException for it rather than return null.
        Assert.Null(Pick(new ItemCategory(), null, new ItemObject("Iron Sword", 100, Swords)));
    }

    [Fact]
    public void OtherCultureIsPickedOnlyWithoutTown()
    {
        var item = new ItemObject("Iron Sword", 100, Swords) { Culture = "south" };
        Assert.Null(Pick(Swords, new Town { Culture = "north" }, item));
        Assert.Same(item, Pick(Swords, null, item));
    }

    [Fact]
    public void CheaperItemsArePickedMoreOften()
    {
        var cheap = new ItemObject("Iron Sword", 50, Swords);
        var dear = new ItemObject("Noble Sword", 900, Swords);
        // Weights 1/200 and 1/1000: five in six picks are cheap.
        Assert.InRange(Enumerable.Range(0, 6000).Count(i => Pick(Swords, null, cheap, dear) == cheap), 4600, 5300);
    }
}
