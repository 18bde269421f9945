/*
 * On module load, applies all Harmony-attributed patch classes in this assembly, which activates
 * the crafting and workshop patches.
 */
using HarmonyLib;
using TaleWorlds.MountAndBlade;


namespace NoCraftedItemSelling
{
    public class SubModule : MBSubModuleBase
    {
        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();
            var harmony = new Harmony("NoCraftedItemSelling");

            harmony.PatchAll();
        }
    }
}
