/*
 * Marks crafted weapon names with a leading star. The getter postfix prefixes the returned name
 * while the private field is still null. The setter postfix prefixes the stored field itself.
 */
using HarmonyLib;
using TaleWorlds.Core;

namespace NoCraftedItemSelling
{
    [HarmonyPatch(typeof(Crafting))]
    public class CraftingPatch
    {
        [HarmonyPostfix]
        [HarmonyPatch(nameof(Crafting.CraftedWeaponName), MethodType.Getter)]
        static void GetterPostfix(
            ref string __result,
            string ____craftedWeaponName
        )
        {
            if( ____craftedWeaponName == null )
            {
                __result = "*" + __result;
            }
        }

        [HarmonyPostfix]
        [HarmonyPatch(nameof(Crafting.CraftedWeaponName), MethodType.Setter)]
        static void SetterPostfix(
            ref string ____craftedWeaponName
        )
        {
            // The StartsWith check stops repeated sets from stacking stars: setting "*Axe" leaves
            // it unchanged.
            if( ____craftedWeaponName != null && !____craftedWeaponName.StartsWith("*") )
            {
                ____craftedWeaponName = "*" + ____craftedWeaponName;
            }
        }
    }
}
