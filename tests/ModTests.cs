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

namespace NoCraftedItemSelling.Tests
{
    public class ModTests
    {
        // Loaded once, as the game would: patches are process-wide, so a second load would stack them.
        static ModTests()
        {
            MBSubModuleBase.LoadModule(Path.Combine(AppContext.BaseDirectory, "SubModule.xml"));
        }

        static readonly ItemCategory Swords = new ItemCategory("swords");

        static ItemObject Pick(ItemCategory category, Town town, params ItemObject[] items)
        {
            MethodInfo method = typeof(WorkshopsCampaignBehavior).GetMethod("GetRandomItemAux", BindingFlags.NonPublic | BindingFlags.Instance);
            return (ItemObject)method.Invoke(new WorkshopsCampaignBehavior(items), new object[] { category, town });
        }

        [Fact]
        public void LoadingPatchesCraftingAndWorkshops()
        {
            var patched = Harmony.GetAllPatchedMethods().Where(method => Harmony.GetPatchInfo(method).Owners.Contains("NoCraftedItemSelling"));
            Assert.Equal(new[] { "GetRandomItemAux", "get_CraftedWeaponName", "set_CraftedWeaponName" }, patched.Select(method => method.Name).OrderBy(name => name, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData("Fine Sword", "*Fine Sword")]
        [InlineData("*Fine Sword", "*Fine Sword")]
        [InlineData(null, "*Crafted Weapon")]
        public void CraftedNameCarriesOneStar(string name, string expected)
        {
            var crafting = new Crafting("Crafted Weapon");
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
            for( int i = 0; i < 200; i++ )
            {
                Assert.Same(plain, Pick(Swords, new Town(), new ItemObject("*Fine Sword", 100, Swords), plain));
            }
        }

        [Fact]
        public void UnassignedOrEmptyCategoryGivesNull()
        {
            var item = new ItemObject("Iron Sword", 100, Swords);
            Assert.Null(Pick(DefaultItemCategories.Unassigned, null, item));
            Assert.Null(Pick(new ItemCategory("axes"), null, item));
        }

        [Fact]
        public void OtherCultureIsPickedOnlyWithoutTown()
        {
            var item = new ItemObject("Iron Sword", 100, Swords, "south");
            Assert.Null(Pick(Swords, new Town { Culture = "north" }, item));
            Assert.Same(item, Pick(Swords, null, item));
        }

        [Fact]
        public void CheaperItemsArePickedMoreOften()
        {
            var cheap = new ItemObject("Iron Sword", 50, Swords);
            var dear = new ItemObject("Noble Sword", 900, Swords);
            int cheapPicks = Enumerable.Range(0, 6000).Count(i => Pick(Swords, null, cheap, dear) == cheap);
            double ratio = cheapPicks / (double)(6000 - cheapPicks);
            Assert.InRange(ratio, 3.5, 7);
        }
    }
}
