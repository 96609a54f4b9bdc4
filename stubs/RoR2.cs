// Stand-in for the game's own assembly (RoR2): the item and tier definitions, the tier catalog, the
// language table and the log book's sorting of items by tier.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace RoR2
{
    // The game's value; the host names the other tiers by number.
    public enum ItemTier { AssignedAtRuntime = 10 }

    public static class ColorCatalog
    {
        public enum ColorIndex { None, FoodAutoTier, FoodAutoTierDark }
    }

    public class ItemTierDef : ScriptableObject
    {
        public ItemTier tier;
        public ColorCatalog.ColorIndex colorIndex;
        public ColorCatalog.ColorIndex darkColorIndex;
        public Texture bgIconTexture;
        public GameObject dropletDisplayPrefab;
        public GameObject highlightPrefab;
    }

    public class ItemDef : ScriptableObject
    {
        // A property, so reading it calls get_tier, the call the log book patch looks for.
        public ItemTier tier { get; set; }
        public Sprite pickupIconSprite;
        public AssetReferenceT<Sprite> pickupIconSpriteReference;
    }

    public class CraftableDef : ScriptableObject
    {
        // Each recipe is the list of items it takes.
        public ItemDef[][] recipes;
    }

    public struct ResourceAvailability
    {
        public bool available;
    }

    public static class ItemTierCatalog
    {
        public static ResourceAvailability availability;
        public static ItemTierDef[] allItemTierDefs = [];

        public static ItemTierDef GetItemTierDef(ItemTier tier) => allItemTierDefs.FirstOrDefault(itemTierDef => itemTierDef.tier == tier);
    }

    public static class Language
    {
        public static readonly Dictionary<string, string> strings = [];
    }

    // Marks a static method the game runs once the systems it names are ready.
    [AttributeUsage(AttributeTargets.Method)]
    public class SystemInitializerAttribute(params Type[] dependencies) : Attribute { }
}

namespace RoR2.ContentManagement
{
    public enum AsyncReferenceHandleUnloadType { OnSceneUnload }

    public static class AssetAsyncReferenceManager<T> where T : UnityEngine.Object
    {
        public static AsyncOperationHandle<T> LoadAsset(AssetReferenceT<T> assetReference, AsyncReferenceHandleUnloadType unloadType)
        {
            return Addressables.LoadAssetAsync<T>(assetReference.RuntimeKey);
        }
    }
}

namespace RoR2.UI.LogBook
{
    public class LogBookController
    {
        // The C# compiler names a lambda b__<ordinal of its method among the type's members>_<ordinal
        // of the lambda in the method>. These 94 members put BuildPickupEntries at 94, and its tier
        // sort key is its 4th lambda, so that key compiles to <>c.<BuildPickupEntries>b__94_3, the
        // name the game's lambda has and SimpleTiers patches.
#pragma warning disable CS0169
        private int m00, m01, m02, m03, m04, m05, m06, m07, m08, m09, m10, m11, m12, m13, m14, m15,
            m16, m17, m18, m19, m20, m21, m22, m23, m24, m25, m26, m27, m28, m29, m30, m31,
            m32, m33, m34, m35, m36, m37, m38, m39, m40, m41, m42, m43, m44, m45, m46, m47,
            m48, m49, m50, m51, m52, m53, m54, m55, m56, m57, m58, m59, m60, m61, m62, m63,
            m64, m65, m66, m67, m68, m69, m70, m71, m72, m73, m74, m75, m76, m77, m78, m79,
            m80, m81, m82, m83, m84, m85, m86, m87, m88, m89, m90, m91, m92, m93;
#pragma warning restore CS0169

        // The log book's entries: named items by tier, by name among equals (the sorts are stable).
        public static List<ItemDef> BuildPickupEntries(IEnumerable<ItemDef> items)
        {
            return items.Where(itemDef => itemDef)
                .Where(itemDef => !string.IsNullOrEmpty(itemDef.name))
                .OrderBy(itemDef => itemDef.name)
                .OrderBy(itemDef => itemDef.tier)
                .ToList();
        }
    }
}
