// The start: does the game's and the mod loader's part for SimpleTiers, then prints what each job
// changed. Its steps are public, so the tests run the plugin the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RoR2;
using RoR2.UI.LogBook;
using RoR2BepInExPack.GameAssetPathsBetter;
using SimpleTiers;
using UnityEngine;
using UnityEngine.AddressableAssets;
using static RoR2BepInExPack.GameAssetPaths.RoR2_Base_Common_MiscIcons;
using static RoR2BepInExPack.GameAssetPaths.RoR2_Base_Core;

namespace Example
{
    public static class Host
    {
        // The 16 items whose icons SimpleTiers replaces: every address the asset paths name but the two tiers.
        public static readonly string[] itemAddresses = typeof(RoR2_DLC3).Assembly.GetTypes()
            .Where(type => type.Namespace == typeof(RoR2_DLC3).Namespace)
            .SelectMany(type => type.GetFields()).Select(field => (string)field.GetValue(null))
            .Except([RoR2_DLC3.FoodTier_asset, RoR2_DLC4.CursedTierDef_asset]).ToArray();

        public static ItemTierDef foodTier, cursedTier;
        public static Sprite wipIcon, nullIcon;
        public static ItemDef[] items;

        // The game's assets, as Addressables serves them.
        public static void PutGameAssets()
        {
            foodTier = Put(RoR2_DLC3.FoodTier_asset, new ItemTierDef { name = "FoodTier" });
            cursedTier = Put(RoR2_DLC4.CursedTierDef_asset, new ItemTierDef
            {
                name = "CursedTierDef",
                bgIconTexture = new Texture { name = "texCursedBgIcon" },
                dropletDisplayPrefab = new GameObject { name = "CursedDroplet" },
                highlightPrefab = new GameObject { name = "CursedHighlight" },
            });
            wipIcon = Put(texWIPIcon_png, new Sprite { name = "texWIPIcon" });
            nullIcon = Put(texNullIcon_png, new Sprite { name = "texNullIcon" });
            items = itemAddresses.Select(address => Put(address, new ItemDef
            {
                name = Path.GetFileNameWithoutExtension(address),
                pickupIconSpriteReference = new(address + "/icon"),
            })).ToArray();
        }

        public static T Put<T>(string address, T asset) where T : UnityEngine.Object
        {
            Addressables.assets[address] = asset;
            return asset;
        }

        // As BepInEx does: create the plugin, then Unity calls its Awake.
        public static void LoadPlugin()
        {
            typeof(SimpleTiersPlugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new SimpleTiersPlugin(), null);
        }

        // As the game does: fill ItemTierCatalog with tiers 0 to 12, then run every [SystemInitializer].
        public static void ReadyItemTierCatalog()
        {
            ItemTierCatalog.allItemTierDefs = Enumerable.Range(0, 13).Select(tier => new ItemTierDef { tier = (ItemTier)tier }).ToArray();
            ItemTierCatalog.availability.available = true;
            foreach (MethodInfo initializer in typeof(SimpleTiersPlugin).Assembly.GetTypes()
                .SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                .Where(method => method.IsDefined(typeof(SystemInitializerAttribute))))
            {
                initializer.Invoke(null, null);
            }
        }

        // The log book of one item of each given tier, given in reverse.
        public static List<ItemDef> BuildLogBook(params int[] tiers)
        {
            return LogBookController.BuildPickupEntries(tiers.Reverse().Select(tier => new ItemDef { name = $"item of tier {tier}", tier = (ItemTier)tier }));
        }

        public static void Main()
        {
            PutGameAssets();
            LoadPlugin();
            Console.WriteLine($"{SimpleTiersPlugin.modName} {SimpleTiersPlugin.version} loaded: {SimpleTiersPlugin.instance != null}");
            foreach (var (token, text) in Language.strings)
                Console.WriteLine($"{token} = \"{text}\"");

            Console.WriteLine($"\nFood tier: {foodTier.colorIndex} / {foodTier.darkColorIndex}, bg icon {foodTier.bgIconTexture.name}, droplet {foodTier.dropletDisplayPrefab.name}, highlight {foodTier.highlightPrefab.name}");
            foreach (ItemDef item in items)
                Console.WriteLine($"{item.name}: {item.pickupIconSprite.name}");

            ReadyItemTierCatalog();
            // Another mod sinks tier 1 to the bottom of the order.
            SimpleTiersPlugin.SetDesiredTier((ItemTier)1, 20);
            Console.WriteLine("\nTier sort order:");
            foreach (var (tier, position) in SimpleTiersPlugin.itemTierSortOrder)
                Console.WriteLine($"{tier}: {position}");
            Console.WriteLine("\nLog book:");
            foreach (ItemDef item in BuildLogBook(0, 1, 2, 10, 11, 12))
                Console.WriteLine(item.name);
        }
    }
}
