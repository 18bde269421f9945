// Plain stand-in for the game's TaleWorlds assemblies, which no registry serves: only the types and
// members that the mod, its tests and its example use, with plain bodies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.Core;

namespace TaleWorlds.Core
{
    public class ItemCategory
    {
        public ItemCategory(string stringId)
        {
            StringId = stringId;
        }

        public string StringId { get; }
    }

    public static class DefaultItemCategories
    {
        public static ItemCategory Unassigned { get; } = new ItemCategory("unassigned");
    }

    public class ItemObject
    {
        public ItemObject(string name, int value, ItemCategory itemCategory, string culture = null)
        {
            Name = name;
            Value = value;
            ItemCategory = itemCategory;
            Culture = culture;
        }

        public string Name { get; }
        public int Value { get; }
        public ItemCategory ItemCategory { get; }
        public string Culture { get; }
    }

    public static class MBRandom
    {
        private static readonly Random random = new Random();

        // 24 random bits fit a float exactly, so the value stays below 1.
        public static float RandomFloat => random.Next(1 << 24) / (float)(1 << 24);
    }

    public class Crafting
    {
        private string _craftedWeaponName;
        private readonly string defaultName;

        public Crafting(string defaultName)
        {
            this.defaultName = defaultName;
        }

        public string CraftedWeaponName
        {
            get { return _craftedWeaponName ?? defaultName; }
            set { _craftedWeaponName = value; }
        }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public class Town
    {
        public string Culture { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors
{
    public class WorkshopsCampaignBehavior
    {
        private readonly Dictionary<ItemCategory, List<ItemObject>> _itemsInCategory;

        public WorkshopsCampaignBehavior(IEnumerable<ItemObject> items)
        {
            _itemsInCategory = items.GroupBy(item => item.ItemCategory).ToDictionary(group => group.Key, group => group.ToList());
        }

        private ItemObject GetRandomItemAux(ItemCategory itemCategory, Town townComponent = null)
        {
            return _itemsInCategory[itemCategory][0];
        }

        private bool IsItemPreferredForTown(ItemObject item, Town townComponent)
        {
            return item.Culture == null || item.Culture == townComponent.Culture;
        }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad()
        {
        }

        // The host's part: reads a module's SubModule.xml, loads each DLLName from the manifest's
        // folder, creates its SubModuleClassType and calls OnSubModuleLoad.
        public static void LoadModule(string manifestPath)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(manifestPath));
            foreach( XElement subModule in XDocument.Load(manifestPath).Root.Element("SubModules").Elements("SubModule") )
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, subModule.Element("DLLName").Attribute("value").Value));
                Type type = assembly.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value, true);
                ((MBSubModuleBase)Activator.CreateInstance(type)).OnSubModuleLoad();
            }
        }
    }
}
