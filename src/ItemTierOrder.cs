using HarmonyLib;
using MonoMod.Cil;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.ContentManagement;
using RoR2.UI.LogBook;
using Mono.Cecil.Cil;

namespace SimpleTiers
{
    [HarmonyPatch]
    internal class ItemTierOrder
    {
        /// <summary>
        /// The type and method name must match the game's lambda exactly, or Harmony finds no
        /// target.
        /// </summary>
        [HarmonyPatch("RoR2.UI.LogBook.LogBookController+<>c, RoR2, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null", "<BuildPickupEntries>b__94_3")]
        [HarmonyILManipulator]
        public static void PatchItemTierOrder(ILContext il)
        {
            ILCursor cursor = new ILCursor(il);

            cursor.EmitDelegate(() => { });

            // MoveType.After leaves the cursor just past get_tier, so the delegate below receives
            // the tier value from the stack.
            bool found = cursor.TryGotoNext(
                MoveType.After,
                x => x.MatchCallOrCallvirt<ItemDef>("get_tier")
            );

            // With no match, the method stays unchanged and the log book keeps the game's own
            // order.
            if (!found)
            {
                UnityEngine.Debug.LogError("SimpleTiers: PatchItemTierOrder failed!");
                return;
            }

            //remap the result of get_tier into the new position it will have in our modded tier sorting
            cursor.EmitDelegate((int sortOrderIn) =>
            {
                //accessing itemTierDef.tier is valid in this context, final game code deals in aliased tiers because of how this ordering method works
                //that's ok - our dictionary has keys for all the aliased tiers too
                //but our replacement tiers are not aliased to any existing tiers
                ItemTier itemTier = (ItemTier)sortOrderIn;
                int ret = sortOrderIn;
                // Empty until the catalog is ready, so tiers pass through unchanged.
                if (SimpleTiersPlugin.itemTierSortOrder != null && SimpleTiersPlugin.itemTierSortOrder.Count > 0)
                {
                    // Every catalog tier has a key once recalculated; a tier outside the catalog
                    // would throw KeyNotFoundException.
                    ret = SimpleTiersPlugin.itemTierSortOrder[itemTier];
                }
                return ret;
            });
        }
    }
}
