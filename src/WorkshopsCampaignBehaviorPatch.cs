/*
 * Replaces the workshop behavior's random item choice with a weighted pick that skips any item
 * whose name contains a star, the marker the crafting patch adds. A reverse patch gives the prefix
 * access to the private town-preference check.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;

namespace NoCraftedItemSelling
{
    [HarmonyPatch(typeof(WorkshopsCampaignBehavior))]
    public class WorkshopsCampaignBehaviorPatch
    {
        /// <summary>
        /// Returning false skips the original method, so __result must be set on every path,
        /// including the two early exits that yield null.
        /// </summary>
        [HarmonyPrefix]
        [HarmonyPatch("GetRandomItemAux")]
        static bool Prefix(
            ref ItemObject __result,
            WorkshopsCampaignBehavior __instance,
            Dictionary<ItemCategory, List<ItemObject>> ____itemsInCategory,
            ItemCategory itemCategory,
            Town townComponent = null
        )
        {
            if( itemCategory == DefaultItemCategories.Unassigned )
            {
                __result = null;
                return false;
            }
            
            float totalWeight = 0f;
            ItemObject result = null;
            List<ItemObject> items;
            // A category with no stored item list yields null rather than throwing.
            if( ! ____itemsInCategory.TryGetValue(itemCategory, out items) )
            {
                __result = null;
                return false;
            }
            foreach( ItemObject itemObject in items )
            {
                bool noStar = ! itemObject.Name.Contains("*");
                
                if( (townComponent == null || __instance.MyIsItemPreferredForTown(itemObject, townComponent)) && itemObject.ItemCategory == itemCategory && noStar )
                {
                    // Cheaper items weigh more: a Value of 50 is clamped to 100, giving 1/200,
                    // while a Value of 900 gives 1/1000, so it is one fifth as likely.
                    float weight = 1f / (Math.Max(100f, itemObject.Value) + 100f);
                    // A match replaces the pick with chance weight/(totalWeight+weight): items are
                    // picked in proportion to weight. With no matching item, result stays null.
                    if (MBRandom.RandomFloat * (totalWeight + weight) >= totalWeight)
                    {
                        result = itemObject;
                    }
                    totalWeight += weight;
                }
            }
            __result = result;

            return false;
        }
    }


    // Reverse patch: a callable copy of the private IsItemPreferredForTown, for the prefix.
    [HarmonyPatch]
    public static class WorkshopsCampaignBehaviorReversePatch
    {
        [HarmonyReversePatch]
        [HarmonyPatch(typeof(WorkshopsCampaignBehavior), "IsItemPreferredForTown")]
        public static bool MyIsItemPreferredForTown(this WorkshopsCampaignBehavior __instance, ItemObject item, Town townComponent)
        {
            // Harmony replaces this body with the original method's code when patching, so a call
            // runs that code and does not return this false.
            return false;
        }
    }
}
