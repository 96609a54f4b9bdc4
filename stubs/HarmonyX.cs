// Stand-in for HarmonyX, handing the patching on to Lib.Harmony: each [HarmonyILManipulator] method
// patches its target through a Lib.Harmony transpiler that hands it the target's instructions.
extern alias LibHarmony;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MonoMod.Cil;
using LH = LibHarmony::HarmonyLib;

namespace HarmonyLib
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class HarmonyPatch : Attribute
    {
        public string typeName;
        public string methodName;

        public HarmonyPatch() { }

        public HarmonyPatch(string typeName, string methodName)
        {
            this.typeName = typeName;
            this.methodName = methodName;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class HarmonyILManipulator : Attribute { }

    public class Harmony(string id)
    {
        private const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        // The manipulator of each patched method, for the transpiler to call.
        private static readonly Dictionary<MethodBase, MethodInfo> manipulators = [];

        // Patches what the [HarmonyPatch] classes of the calling assembly name.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PatchAll()
        {
            IEnumerable<MethodInfo> methods = Assembly.GetCallingAssembly().GetTypes()
                .Where(type => type.IsDefined(typeof(HarmonyPatch)))
                .SelectMany(type => type.GetMethods(any))
                .Where(method => method.IsDefined(typeof(HarmonyILManipulator)));
            foreach (MethodInfo manipulator in methods)
            {
                HarmonyPatch patch = manipulator.GetCustomAttribute<HarmonyPatch>();
                MethodInfo target = Type.GetType(patch.typeName, true).GetMethod(patch.methodName, any);
                manipulators[target] = manipulator;
                new LH.Harmony(id).Patch(target, transpiler: new LH.HarmonyMethod(typeof(Harmony).GetMethod(nameof(Transpile), any)));
            }
        }

        private static IEnumerable<LH.CodeInstruction> Transpile(IEnumerable<LH.CodeInstruction> instructions, MethodBase original)
        {
            ILContext il = new(instructions);
            manipulators[original].Invoke(null, [il]);
            return il.instrs;
        }
    }
}
