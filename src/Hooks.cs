/*
 * Rebuilds the tier sort map once the game's item tier catalog has initialized and its tier defs
 * exist.
 */
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.ContentManagement;
using RoR2.UI.LogBook;

namespace SimpleTiers
{
    internal static class Hooks
    {
        [SystemInitializer(typeof(ItemTierCatalog))]
        static void AssignTierSortOrder()
        {
            SimpleTiersPlugin.RecalculateItemTierSortOrder();
        }
    }
}
