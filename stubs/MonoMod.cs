// Stand-in for MonoMod's IL cursor over a Lib.Harmony instruction list: delegates are emitted with
// CodeInstruction.CallClosure, and matching sees each instruction as a Mono.Cecil Instruction.
extern alias LibHarmony;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Cecil.Cil;
using LH = LibHarmony::HarmonyLib;

namespace MonoMod.Cil
{
    public enum MoveType { Before, After }

    public class ILContext
    {
        internal readonly List<LH.CodeInstruction> instrs;

        internal ILContext(IEnumerable<LH.CodeInstruction> instructions) => instrs = instructions.ToList();
    }

    public class ILCursor(ILContext context)
    {
        // Cecil's opcodes by value, to show each instruction as a Cecil one.
        private static readonly Dictionary<short, OpCode> opCodes = typeof(OpCodes).GetFields()
            .Select(field => (OpCode)field.GetValue(null)).ToDictionary(opCode => opCode.Value);

        private int index;

        // Inserts a call of the delegate at the cursor and moves past it.
        public void EmitDelegate<T>(T cb) where T : Delegate
        {
            context.instrs.Insert(index++, LH.CodeInstruction.CallClosure(cb));
        }

        // Moves before or after the next run of instructions the predicates match; stays put and
        // returns false when there is none.
        public bool TryGotoNext(MoveType moveType, params Func<Instruction, bool>[] predicates)
        {
            for (int i = index; i + predicates.Length <= context.instrs.Count; i++)
            {
                if (predicates.Select((match, j) => match(ToCecil(context.instrs[i + j]))).All(matched => matched))
                {
                    index = moveType == MoveType.After ? i + predicates.Length : i;
                    return true;
                }
            }
            return false;
        }

        private static Instruction ToCecil(LH.CodeInstruction instruction)
        {
            Instruction cecil = Instruction.Create(OpCodes.Nop);
            cecil.OpCode = opCodes[instruction.opcode.Value];
            cecil.Operand = instruction.operand;
            return cecil;
        }
    }

    public static class ILPatternMatchingExt
    {
        public static bool MatchCallOrCallvirt<T>(this Instruction instr, string name)
        {
            return (instr.OpCode.Code == Code.Call || instr.OpCode.Code == Code.Callvirt)
                && instr.Operand is MethodBase method && method.DeclaringType == typeof(T) && method.Name == name;
        }
    }
}
