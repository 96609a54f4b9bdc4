// Stand-in for BepInEx, the game's mod loader: the plugin base class and the attributes it reads.
using System;

namespace BepInEx
{
    public class PluginInfo
    {
        public string Location { get; internal set; }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        // Where the plugin's own assembly file lies.
        public PluginInfo Info => new() { Location = GetType().Assembly.Location };
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string guid, string name, string version) : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency(string guid, BepInDependency.DependencyFlags flags) : Attribute
    {
        public enum DependencyFlags { HardDependency = 1 }
    }
}
