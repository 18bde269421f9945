// Plain stand-in for the game's TaleWorlds assemblies: only what the mod, its tests and example use.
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
    }

    public static class DefaultItemCategories
    {
        public static readonly ItemCategory Unassigned = new ItemCategory();
    }

    public class ItemObject
    {
        public ItemObject(string name, int value, ItemCategory itemCategory)
        {
            Name = name;
            Value = value;
            ItemCategory = itemCategory;
        }

        public string Name { get; }
        public int Value { get; }
        public ItemCategory ItemCategory { get; }
        public string Culture { get; set; }
    }

    public static class MBRandom
    {
        static readonly Random random = new Random();

        // Below 1: 24 bits fit a float.
        public static float RandomFloat => random.Next(1 << 24) / (float)(1 << 24);
    }

    public class Crafting
    {
        string _craftedWeaponName;
        readonly string defaultName;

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
        readonly Dictionary<ItemCategory, List<ItemObject>> _itemsInCategory;

        public WorkshopsCampaignBehavior(IEnumerable<ItemObject> items)
        {
            _itemsInCategory = items.GroupBy(item => item.ItemCategory).ToDictionary(group => group.Key, group => group.ToList());
        }

        ItemObject GetRandomItemAux(ItemCategory itemCategory, Town townComponent = null)
        {
            return _itemsInCategory[itemCategory][0];
        }

        bool IsItemPreferredForTown(ItemObject item, Town townComponent)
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

        // The host's part of loading a module.
        public static void LoadModule(string manifestPath)
        {
            string folder = Path.GetDirectoryName(manifestPath);
            foreach( XElement subModule in XDocument.Load(manifestPath).Root.Element("SubModules").Elements("SubModule") )
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, subModule.Element("DLLName").Attribute("value").Value));
                Type type = assembly.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value);
                ((MBSubModuleBase)Activator.CreateInstance(type)).OnSubModuleLoad();
            }
        }
    }
}
