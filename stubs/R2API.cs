// Stand-in for R2API: LanguageAPI adds text tokens to the game's language table, and the network
// compatibility attribute.
using System;

namespace R2API
{
    public static class LanguageAPI
    {
        public const string PluginGUID = "r2api.language";

        public static void Add(string key, string value) => RoR2.Language.strings[key] = value;
    }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel { EveryoneMustHaveMod }

    public enum VersionStrictness { EveryoneNeedSameModVersion }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness) : Attribute { }
}
