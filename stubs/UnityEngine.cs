// Stand-in for the Unity engine: the types and members SimpleTiers calls, and an asset bundle read
// as a zip archive whose entry names are the asset paths.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Unity treats a missing object as false.
        public static implicit operator bool(Object obj) => obj is not null;
    }

    public class MonoBehaviour : Object { }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class GameObject : Object { }

    public class AssetBundle : Object
    {
        private ZipArchive archive;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            return new AssetBundle { name = Path.GetFileName(path), archive = ZipFile.OpenRead(path) };
        }

        public bool Contains(string path) => archive.GetEntry(path) != null;

        public T LoadAsset<T>(string path) where T : Object
        {
            T asset = Activator.CreateInstance<T>();
            asset.name = path;
            return asset;
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.Networking
{
    // Only here because Assets.cs names this namespace.
    public class UnityWebRequest { }
}
