// Stand-in for RoR2BepInExPack: the game's asset addresses that SimpleTiers names.
namespace RoR2BepInExPack.GameAssetPathsBetter
{
    /// <summary>
    /// Each class here holds a single address, while the real RoR2BepInExPack path classes list
    /// every game asset under their folder, so Host's scan of this namespace finds only the tiers,
    /// icons and items shown.
    /// </summary>
    public static class RoR2_DLC3 { public const string FoodTier_asset = "RoR2/DLC3/FoodTier.asset"; }
    public static class RoR2_DLC4 { public const string CursedTierDef_asset = "RoR2/DLC4/CursedTierDef.asset"; }
    public static class RoR2_DLC3_Items_BonusHealthBoost { public const string BonusHealthBoost_asset = "RoR2/DLC3/BonusHealthBoost.asset"; }
    public static class RoR2_DLC3_Items_CookedSteak { public const string CookedSteak_asset = "RoR2/DLC3/CookedSteak.asset"; }
    public static class RoR2_DLC3_Items_Stew { public const string Stew_asset = "RoR2/DLC3/Stew.asset"; }
    public static class RoR2_DLC3_Items_WyrmOnHit { public const string WyrmOnHit_asset = "RoR2/DLC3/WyrmOnHit.asset"; }
    public static class RoR2_DLC3_Items_UltimateMeal { public const string UltimateMeal_asset = "RoR2/DLC3/UltimateMeal.asset"; }
    public static class RoR2_DLC4_BlightZone { public const string BlightZone_asset = "RoR2/DLC4/BlightZone.asset"; }
    public static class RoR2_DLC4_LowHealthOrbSpawner { public const string LowHealthOrbSpawner_asset = "RoR2/DLC4/LowHealthOrbSpawner.asset"; }
    public static class RoR2_DLC4_RechargeableJump { public const string RechargeableJump_asset = "RoR2/DLC4/RechargeableJump.asset"; }
    public static class RoR2_DLC4_CasuticPheromones { public const string CausticPheromones_asset = "RoR2/DLC4/CasuticPheromones/CausticPheromones.asset"; }
    public static class RoR2_DLC4_DreamDemon { public const string DreamDemon_asset = "RoR2/DLC4/DreamDemon.asset"; }
    public static class RoR2_DLC4_SprintDamage { public const string SprintDamage_asset = "RoR2/DLC4/SprintDamage.asset"; }
    public static class RoR2_DLC4_SanguineChalice { public const string SanguineChalice_asset = "RoR2/DLC4/SanguineChalice.asset"; }
    public static class RoR2_DLC4_GhostBlades { public const string GhostBlades_asset = "RoR2/DLC4/GhostBlades.asset"; }
    public static class RoR2_DLC4_GoldenGoose { public const string GoldenGoose_asset = "RoR2/DLC4/GoldenGoose.asset"; }
    public static class RoR2_DLC4_VengefulSpirit { public const string VengefulSpirit_asset = "RoR2/DLC4/VengefulSpirit.asset"; }
    public static class RoR2_DLC4_VileCenser { public const string VileCenser_asset = "RoR2/DLC4/VileCenser.asset"; }
}

namespace RoR2BepInExPack.GameAssetPaths
{
    public static class RoR2_Base_Core { public const string texNullIcon_png = "RoR2/Base/Core/texNullIcon.png"; }
    public static class RoR2_Base_Common_MiscIcons { public const string texWIPIcon_png = "RoR2/Base/Common/MiscIcons/texWIPIcon.png"; }
}
