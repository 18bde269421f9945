// Plays the game's part: loads the mod, then runs its jobs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

// Loads the mod from the SubModule.xml beside the program and prints the crafted weapon name (the
// first argument, else the default). It then stocks one category with that name at value 100, plus
// a name:value item for each further argument, and counts which item, or nothing, 1000 private
// workshop picks return.
MBSubModuleBase.LoadModule(Path.Combine(AppContext.BaseDirectory, "SubModule.xml"));
var crafting = new Crafting("Crafted Weapon");
if( args.Length > 0 )
{
    crafting.CraftedWeaponName = args[0];
}
Console.WriteLine(crafting.CraftedWeaponName);
var category = new ItemCategory();
var items = args.Skip(1).Select(arg => arg.Split(':')).Select(part => new ItemObject(part[0], int.Parse(part[1]), category)).Prepend(new ItemObject(crafting.CraftedWeaponName, 100, category)).ToList();
var workshops = new WorkshopsCampaignBehavior(items);
MethodInfo pick = typeof(WorkshopsCampaignBehavior).GetMethod("GetRandomItemAux", BindingFlags.NonPublic | BindingFlags.Instance);
var picks = Enumerable.Range(0, 1000).Select(i => pick.Invoke(workshops, new object[] { category, new Town() })).ToList();
// The appended null tallies picks that returned no item, and == compares references.
foreach( ItemObject item in items.Append(null) )
{
    Console.WriteLine($"{item?.Name ?? "nothing"}: {picks.Count(picked => picked == item)}");
}
