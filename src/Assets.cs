/*
 * Loads asset bundles from the plugin's own folder by file name and caches each result by name, so
 * repeat requests for the same bundle reuse the first load, including a load that returned null.
 */
using System.Collections.Generic;
using System.IO;
using R2API.Utils;
using UnityEngine.Networking;

namespace SimpleTiers
{
    internal static class Assets
    {
        internal static UnityEngine.AssetBundle LoadAssetBundle(string bundleName)
        {
            if (loadedBundles.ContainsKey(bundleName))
            {
                return loadedBundles[bundleName];
            }
            UnityEngine.AssetBundle assetBundle = null;

            //local (development build)
            assetBundle = UnityEngine.AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(SimpleTiersPlugin.instance.Info.Location), bundleName));

            loadedBundles[bundleName] = assetBundle;
            return assetBundle;
        }

        internal static Dictionary<string, UnityEngine.AssetBundle> loadedBundles = [];
    }
}
