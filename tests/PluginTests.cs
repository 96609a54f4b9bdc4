/*
 * Tests the SimpleTiers plugin after one shared load through the LoadedGame fixture, reading its
 * static state through Host and SimpleTiersPlugin. The tests cover registered language tokens, the
 * food tier's visuals, bundle icons and their fallbacks, recipe removal, failed async loads, and
 * the tier sort order. Tests that change a tier wish or catalog availability undo it in a finally
 * block, because the plugin's static order is shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using RoR2;
using SimpleTiers;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The game loads the plugin once: one fixture for all tests, which run one at a time.
    public class LoadedGame
    {
        /// <summary>
        /// xUnit builds this once for the class through IClassFixture, so the plugin is loaded a
        /// single time and all tests see its result.
        /// </summary>
        public LoadedGame()
        {
            Host.PutGameAssets();
            Host.LoadPlugin();
            Host.ReadyItemTierCatalog();
        }
    }

    public class PluginTests : IClassFixture<LoadedGame>
    {
        /// <summary>
        /// Builds a log book from the given tiers and returns each entry's tier as an int, in the
        /// book's order, so the order can be asserted directly.
        /// </summary>
        private static int[] LogBookTiers(params int[] tiers) => Host.BuildLogBook(tiers).Select(item => (int)item.tier).ToArray();

        [Fact]
        public void LoadSetsInstanceAndRegistersTokens()
        {
            Assert.NotNull(SimpleTiersPlugin.instance);
            // The keys must be exactly these six, in this order, so any extra or missing token
            // fails the test.
            Assert.Equal(["HEXTIER_DESC_SUFFIX", "ITEM_HEXCLEANSECONSUMED_DESC", "SHRINE_CURSE_ACCEPT_DESCRIPTION", "SHRINE_CURSE_REROLL_DESCRIPTION", "SHRINE_CURSE_REROLL_CONTEXT", "CURSED_SEED_LABEL"], Language.strings.Keys);
            Assert.Equal("Reroll Coveted Item", Language.strings["SHRINE_CURSE_REROLL_CONTEXT"]);
            Assert.Equal("Choose a Coveted Item.", Language.strings["CURSED_SEED_LABEL"]);
        }

        [Fact]
        public void FoodTierBorrowsTheCursedTiersParts()
        {
            Assert.Equal(ColorCatalog.ColorIndex.FoodAutoTier, Host.foodTier.colorIndex);
            Assert.Equal(ColorCatalog.ColorIndex.FoodAutoTierDark, Host.foodTier.darkColorIndex);
            // Assert.Same checks reference identity, so the food tier must hold the cursed tier's
            // own objects rather than copies.
            Assert.Same(Host.cursedTier.bgIconTexture, Host.foodTier.bgIconTexture);
            Assert.Same(Host.cursedTier.dropletDisplayPrefab, Host.foodTier.dropletDisplayPrefab);
            Assert.Same(Host.cursedTier.highlightPrefab, Host.foodTier.highlightPrefab);
        }

        [Fact]
        public void ItemIconsComeFromTheBundle()
        {
            // No item keeps a sprite reference; each icon is set directly as a sprite whose name
            // is its full path in the bundle.
            Assert.All(Host.items, item => Assert.Null(item.pickupIconSpriteReference));
            Assert.Equal("Assets/SimpleTiers/Quick_Fix.png", Host.items[0].pickupIconSprite.name);
            Assert.Equal("Assets/SimpleTiers/Vile_Censer.png", Host.items[15].pickupIconSprite.name);
        }

        [Fact]
        public void RemoveCraftingRecipeLeavesNoRecipes()
        {
            // The craftable is registered at a test address, so RemoveCraftingRecipe finds it by
            // that address alone.
            CraftableDef craftable = Host.Put("test/Craftable.asset", new CraftableDef { recipes = [[Host.items[0]]] });
            SimpleTiersPlugin.RemoveCraftingRecipe("test/Craftable.asset");
            Assert.Empty(craftable.recipes);
        }

        [Fact]
        public void MissingAssetsFallBack()
        {
            // A missing sprite falls back to the WIP icon by default and to the null icon when
            // fallBackOnWrench is true; the generic loader returns plain null for a blank name.
            Assert.Same(Host.wipIcon, SimpleTiersPlugin.TryLoadSpriteFromBundle("Assets/SimpleTiers/None.png"));
            Assert.Same(Host.nullIcon, SimpleTiersPlugin.TryLoadSpriteFromBundle("Assets/SimpleTiers/None.png", fallBackOnWrench: true));
            Assert.Null(SimpleTiersPlugin.TryLoadFromBundle<Sprite>(" "));
            // No bundle file gives null, not an exception.
            MethodInfo loadAssetBundle = typeof(SimpleTiersPlugin).Assembly.GetType("SimpleTiers.Assets").GetMethod("LoadAssetBundle", BindingFlags.NonPublic | BindingFlags.Static);
            // LoadAssetBundle is a private static method of SimpleTiers.Assets, so it is reached
            // by reflection and invoked with a null target.
            Assert.Null(loadAssetBundle.Invoke(null, ["nosuchbundle"]));
        }

        [Fact]
        public void LoadAsyncOfAMissingAddressLogsAndChangesNothing()
        {
            TextWriter stderr = Console.Error;
            StringWriter log = new();
            // The error stream is captured so the load failure's log line can be checked.
            Console.SetError(log);
            bool called = false;
            SimpleTiersPlugin.LoadAsync<ItemDef>("RoR2/None.asset", itemDef => called = true);
            // The real error stream is restored straight after the call, so later output is not
            // captured.
            Console.SetError(stderr);
            // A missing address never invokes the callback.
            Assert.False(called);
            Assert.StartsWith("Failed to load asset [RoR2/None.asset] : ", log.ToString());
            // Without a callback the reference is still returned.
            Assert.NotNull(SimpleTiersPlugin.LoadAsync<Sprite>(Host.itemAddresses[0], null));
        }

        [Fact]
        public void SortOrderPlacesTheRuntimeTierAndPushesLaterTiers()
        {
            // AssignedAtRuntime takes 11, so the tier at 11 moves to 12, which lands on the tier
            // at 12 and moves it to 13; tier 9 lies below and keeps 9.
            Assert.Equal(11, SimpleTiersPlugin.itemTierSortOrder[ItemTier.AssignedAtRuntime]);
            Assert.Equal(12, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)11]);
            Assert.Equal(13, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)12]);
            Assert.Equal(9, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)9]);
        }

        [Fact]
        public void LogBookListsBySortOrder()
        {
            SimpleTiersPlugin.SetDesiredTier((ItemTier)1, 20);
            try
            {
                // Tier 1 now sorts at 20, after tier 11 at 12, so it is listed last.
                Assert.Equal([0, 2, 10, 11, 1], LogBookTiers(0, 1, 2, 10, 11));
            }
            finally
            {
                // Restores tier 1's default wish, because the order is static and shared with the
                // other tests.
                SimpleTiersPlugin.SetDesiredTier((ItemTier)1, 1);
            }
        }

        [Fact]
        public void WishesPushOnlyWhenTheyLandOnAnotherTier()
        {
            // A wish onto its own value or a free value pushes nothing.
            SimpleTiersPlugin.SetDesiredTier((ItemTier)3, 3);
            // 30 is free and tier 3's wish is its own value, so nothing is pushed.
            SimpleTiersPlugin.SetDesiredTier(ItemTier.AssignedAtRuntime, 30);
            Assert.Equal(30, SimpleTiersPlugin.itemTierSortOrder[ItemTier.AssignedAtRuntime]);
            Assert.Equal(11, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)11]);
            Assert.Equal(4, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)4]);
            // Overwriting the wish recalculates at once.
            SimpleTiersPlugin.SetDesiredTier(ItemTier.AssignedAtRuntime, 11);
            // Wishing 11 again pushes tier 11 back to 12, which is also the state the plugin
            // loaded with.
            Assert.Equal(11, SimpleTiersPlugin.itemTierSortOrder[ItemTier.AssignedAtRuntime]);
            Assert.Equal(12, SimpleTiersPlugin.itemTierSortOrder[(ItemTier)11]);
        }

        [Fact]
        public void BeforeTheCatalogIsAvailableTheOrderIsEmpty()
        {
            // With the catalog unavailable, no sort order is built and the log book keeps the
            // order it was given.
            ItemTierCatalog.availability.available = false;
            try
            {
                SimpleTiersPlugin.SetDesiredTier((ItemTier)1, 20);
                Assert.Empty(SimpleTiersPlugin.itemTierSortOrder);
                Assert.Equal([0, 1, 2], LogBookTiers(0, 1, 2));
            }
            finally
            {
                // Availability is restored before the wish is reset, so resetting the wish
                // rebuilds the order against an available catalog.
                ItemTierCatalog.availability.available = true;
                SimpleTiersPlugin.SetDesiredTier((ItemTier)1, 1);
            }
        }
    }
}
