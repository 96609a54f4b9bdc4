/*
 * Sets up the plugin: Awake applies the Harmony patches, restyles the food tier with the cursed
 * tier's visuals, swaps item icons for sprites from the bundle, and registers replacement language
 * strings. It also keeps a map from each item tier to a sort position.
 * RecalculateItemTierSortOrder rebuilds that map from catalog order plus any positions requested
 * through SetDesiredTier, and other code reads it through the read-only view. The asset helpers
 * load sprites from the bundle with an Addressables fallback, and run callbacks once an
 * addressable asset finishes loading.
 */
using BepInEx;
using HarmonyLib;
using MonoMod.Cil;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.ContentManagement;
using RoR2BepInExPack.GameAssetPathsBetter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using static RoR2.ColorCatalog;

namespace SimpleTiers
{
    [BepInDependency(R2API.LanguageAPI.PluginGUID, BepInDependency.DependencyFlags.HardDependency)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    [BepInPlugin(guid, modName, version)]
    public class SimpleTiersPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Set in Awake; the bundle loader reads its Info.Location, so mainAssetBundle must not be
        /// read before Awake runs.
        /// </summary>
        public static SimpleTiersPlugin instance;
        public const string guid = "com.TaltaTix.SimpleTiers";
        public const string teamName = "TaltaTix";
        public const string modName = "SimpleTiers";
        public const string version = "1.0.0";

        //raw access to our sort ordering, externally use itemTierSortOrder which is a readonly view
        internal static Dictionary<ItemTier, int> _itemTierSortOrder { get; private set; } = [];
        /// <summary>
        /// Wraps _itemTierSortOrder rather than copying it, so the clears and adds made by each
        /// rebuild show through this view.
        /// </summary>
        public static ReadOnlyDictionary<ItemTier, int> itemTierSortOrder = new(_itemTierSortOrder);

        /// <summary>
        /// Requested sort positions per tier, kept across rebuilds; a later SetDesiredTier call for
        /// the same tier overwrites the earlier value.
        /// </summary>
        private static Dictionary<ItemTier, int> itemTierDesired = [];

        private static AssetBundle _mainAssetBundle = null;
        /// <summary>
        /// Loads the simpletiers bundle on first read. Unity's truthiness test means a null or
        /// destroyed bundle causes another call, which returns whatever Assets cached under that
        /// name.
        /// </summary>
        public static AssetBundle mainAssetBundle { get => _mainAssetBundle ? _mainAssetBundle : _mainAssetBundle = Assets.LoadAssetBundle("simpletiers"); set => _mainAssetBundle = value; }

        /// <summary>
        /// Records or replaces the requested position, then rebuilds the whole map; if the catalog
        /// is not yet available, the rebuild leaves the map empty and the Hooks initializer fills
        /// it later.
        /// </summary>
        public static void SetDesiredTier(ItemTier tier, int sortOrder)
        {
            if (itemTierDesired == null)
                itemTierDesired = [];
            if (!itemTierDesired.TryAdd(tier, sortOrder))
                itemTierDesired[tier] = sortOrder;
            RecalculateItemTierSortOrder();
        }

        /// <summary>
        /// Counts desired positions that land on a number an existing tier already uses; each one
        /// shifts every later tier up by one. It is reset at the start of each rebuild.
        /// </summary>
        private static int tierDisplacementCt = 0;
        private void Awake()
        {
            instance = this;
            // Applies every [HarmonyPatch] class in this assembly, including the log book remap
            // that reads itemTierSortOrder.
            new Harmony(guid).PatchAll();

            // Requests sort position 11 for the AssignedAtRuntime tier instead of its own enum
            // value.
            SetDesiredTier(ItemTier.AssignedAtRuntime, 11);
            LoadAsync<ItemTierDef>(RoR2_DLC3.FoodTier_asset, (foodTier) =>
            {
                foodTier.colorIndex = ColorIndex.FoodAutoTier;
                foodTier.darkColorIndex = ColorIndex.FoodAutoTierDark;

                // Blocks until the cursed tier def loads, inside the food tier callback, so its
                // texture and prefabs can be copied right away.
                ItemTierDef cursedItemTier = Addressables.LoadAssetAsync<ItemTierDef>(RoR2_DLC4.CursedTierDef_asset).WaitForCompletion();
                //borrow the cursed tier's bg icon, droplet display prefab and highlight prefab
                foodTier.bgIconTexture = cursedItemTier.bgIconTexture;
                foodTier.dropletDisplayPrefab = cursedItemTier.dropletDisplayPrefab;
                foodTier.highlightPrefab = cursedItemTier.highlightPrefab;
            });

            //update food item icons
            QuickFix(RoR2_DLC3_Items_BonusHealthBoost.BonusHealthBoost_asset, "Quick_Fix");
            QuickFix(RoR2_DLC3_Items_CookedSteak.CookedSteak_asset, "Seared_Steak");
            QuickFix(RoR2_DLC3_Items_Stew.Stew_asset, "Hearty_Stew");
            QuickFix(RoR2_DLC3_Items_WyrmOnHit.WyrmOnHit_asset, "Sauteed_Worms");
            QuickFix(RoR2_DLC3_Items_UltimateMeal.UltimateMeal_asset, "Ultimate_Meal");

            //update hexes
            QuickFix(RoR2_DLC4_BlightZone.BlightZone_asset, "Corpse_Lily");
            QuickFix(RoR2_DLC4_LowHealthOrbSpawner.LowHealthOrbSpawner_asset, "Dream_Crucible");
            QuickFix(RoR2_DLC4_RechargeableJump.RechargeableJump_asset, "Earthbound_Vessel");
            QuickFix(RoR2_DLC4_CasuticPheromones.CausticPheromones_asset, "Infernal_Mark");
            QuickFix(RoR2_DLC4_DreamDemon.DreamDemon_asset, "Nightmare_Demon");
            QuickFix(RoR2_DLC4_SprintDamage.SprintDamage_asset, "Ritual_Helmet");
            QuickFix(RoR2_DLC4_SanguineChalice.SanguineChalice_asset, "Sanguine_Chalice");
            QuickFix(RoR2_DLC4_GhostBlades.GhostBlades_asset, "Stained_Scimitar");
            QuickFix(RoR2_DLC4_GoldenGoose.GoldenGoose_asset, "Totem_of_Avarice");
            QuickFix(RoR2_DLC4_VengefulSpirit.VengefulSpirit_asset, "Vengeful_Spirit");
            QuickFix(RoR2_DLC4_VileCenser.VileCenser_asset, "Vile_Censer");

            //tier description
            LanguageAPI.Add("HEXTIER_DESC_SUFFIX", "{0}\nCan be cleansed at a <style=cHumanObjective>Hallowed Shrine</style> to reveal a <color=#3f870c>Coveted</color> item.");

            //Pieces of Cleansing Rune Shatter change:
            LanguageAPI.Add("ITEM_HEXCLEANSECONSUMED_DESC", "A rune with no Cleansing Power left. It cleansed all your Hexes into Coveted Items.");

            //hallowed shrine text
            LanguageAPI.Add("SHRINE_CURSE_ACCEPT_DESCRIPTION", "Spawn the displayed <style=cIsHealing>Coveted Item</style>. This item will be <style=cIsHealing>Vexed</style> requiring its holder to complete a <style=cIsHealing>Cursed Objective</style> to <style=cIsUtility>Calm</style> it.");
            LanguageAPI.Add("SHRINE_CURSE_REROLL_DESCRIPTION", "Reroll the displayed <style=cIsHealing>Coveted Item</style>.");
            LanguageAPI.Add("SHRINE_CURSE_REROLL_CONTEXT", "Reroll Coveted Item");
            LanguageAPI.Add("CURSED_SEED_LABEL", "Choose a Coveted Item.");
        }

        /// <summary>
        /// Clears the item's addressable icon reference and sets the sprite directly from
        /// Assets/SimpleTiers/&lt;iconPath&gt;.png. If the bundle lacks that file, the WIP icon is
        /// used instead.
        /// </summary>
        private void QuickFix(string path, string iconPath)
        {
            LoadAsync<ItemDef>(path, (itemDef) =>
            {
                itemDef.pickupIconSpriteReference = null;
                itemDef.pickupIconSprite = TryLoadSpriteFromBundle($"Assets/SimpleTiers/{iconPath}.png");
            });
        }

        //allows custom tiers to float to top or bottom of the order, and allows definitions of absolute orders not just relative
        //could be easily used by other mods wanting to move their tiers around
        internal static void RecalculateItemTierSortOrder()
        {
            // Starts from scratch on every call, so earlier displacement counts and entries do not
            // carry over.
            tierDisplacementCt = 0;
            _itemTierSortOrder.Clear();

            // Until the catalog loads, the map stays empty, and the log book patch then keeps each
            // tier's own value.
            if (!ItemTierCatalog.availability.available)
                return;

            // Walks the tiers in ascending enum value, so displacement builds up from lower tiers
            // to higher ones.
            var itemTierDefs = ItemTierCatalog.allItemTierDefs.OrderBy(x => (int)x.tier);
            foreach (var itemTierDef in itemTierDefs)
            {
                ItemTier itemTier = itemTierDef.tier;
                int itemTierSortOrder = (int)itemTier;
                int newSortOrder = itemTierSortOrder + tierDisplacementCt;
                // Example with tiers 0, 1 and 2, where tier 1 is desired at 2: tier 0 maps to 0.
                // Tier 1 maps to 2 + 0 = 2, and because a tier 2 def exists, the count becomes 1.
                // Tier 2 then maps to 2 + 1 = 3.
                if (itemTierDesired.ContainsKey(itemTier))
                {
                    itemTierSortOrder = itemTierDesired[itemTier];
                    newSortOrder = itemTierSortOrder + tierDisplacementCt;
                    // Only a position that differs from the tier's own value and belongs to an
                    // existing tier counts as a displacement; moving a tier to an unused number
                    // shifts nothing.
                    if (itemTierSortOrder != (int)itemTier && ItemTierCatalog.GetItemTierDef((ItemTier)itemTierSortOrder) != null)
                    {
                        tierDisplacementCt++;
                    }
                }
                
                //don't think we care about sortOrder collision (would need two or more tiers with identical tier attrribute values and they're freezingly timeless)
                _itemTierSortOrder.TryAdd(itemTierDef.tier, newSortOrder);
            }
        }

        //adapted from RoR2BepInExPack.VanillaAssetFiles.VanillaAssetLoader.TryLoadSpriteFromBundle()
        public static Sprite TryLoadSpriteFromBundle(string path, AssetBundle assetBundle = null, bool fallBackOnWrench = false)
        {
            // Uses the given bundle, or the main bundle when none is passed.
            Sprite sprite = TryLoadFromBundle<Sprite>(path, assetBundle);
            if (sprite)
                return sprite;

            // On a miss, blocks on Addressables for a game placeholder: the null icon when
            // fallBackOnWrench is true, otherwise the WIP icon.
            sprite = Addressables.LoadAssetAsync<Sprite>(fallBackOnWrench ? RoR2BepInExPack.GameAssetPaths.RoR2_Base_Core.texNullIcon_png : RoR2BepInExPack.GameAssetPaths.RoR2_Base_Common_MiscIcons.texWIPIcon_png).WaitForCompletion();
            return sprite;
        }

        //adapted from RoR2BepInExPack.VanillaAssetFiles.VanillaAssetLoader.TryLoadFromBundle<T>()
        public static T TryLoadFromBundle<T>(string path, AssetBundle assetBundle = null) where T : UnityEngine.Object
        {
            if (assetBundle == null)
                assetBundle = mainAssetBundle;
            // Returns null when there is no bundle, the path is blank, or the bundle does not
            // contain the path, instead of calling LoadAsset.
            if (assetBundle && !string.IsNullOrWhiteSpace(path))
            {
                if (assetBundle.Contains(path))
                {
                    return assetBundle.LoadAsset<T>(path);
                }
            }
            return default(T);
        }

        //adapted from RoR2BepInExPack.MiscUtilities.MiscUtils.LoadAssetAsync<T> to give it a return type
        public static AssetReferenceT<T> LoadAsync<T>(string guid, Action<T> callback) where T : UnityEngine.Object
        {
            AssetReferenceT<T> assetReferenceT = new(guid);
            AsyncOperationHandle<T> handle = RoR2.ContentManagement.AssetAsyncReferenceManager<T>.LoadAsset(assetReferenceT, AsyncReferenceHandleUnloadType.OnSceneUnload);
            // The load starts whether or not a callback is given; with no callback, only the
            // reference is returned.
            if (callback == null)
                return assetReferenceT;

            // If the load has already finished, the callback runs synchronously before this method
            // returns; otherwise it is attached to Completed and runs later.
            if (handle.IsDone == true)
            {
                handleCallback(handle);
                return assetReferenceT;
            }
            handle.Completed += handleCallback;
            return assetReferenceT;

            void handleCallback(AsyncOperationHandle<T> handle)
            {
                // A failed or null result is logged and the callback is skipped, so callers'
                // lambdas never receive null.
                if (handle.Result == null || handle.Status != AsyncOperationStatus.Succeeded)
                {
                    UnityEngine.Debug.LogError($"Failed to load asset [{handle.DebugName}] : {handle.OperationException}");
                    return;
                }
                else
                {
                    callback(handle.Result);
                }
            }
        }

        //adapted from RoR2BepInExPack.MiscUtilities.MiscUtils.RemoveCraftingRecipe()
        public static void RemoveCraftingRecipe(string guid)
        {
            // Empties the craftable's recipe list once it loads, leaving the def itself
            // registered.
            LoadAsync<CraftableDef>(guid, (craftableDef) =>
            {
                craftableDef.recipes = [];
            });
        }
    }
}
