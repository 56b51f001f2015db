// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System.Collections.Generic;
using System.Linq;

namespace FlatRedBall.Instructions
{
    public abstract class Instruction
    {
        public double TimeToExecute { get; protected set; }

        public abstract void Execute();
    }

    /// <summary>
    /// Invokes the target's public method of that name with the arguments once TimeManager.CurrentTime
    /// reaches the time.
    /// </summary>
    public class MethodInstruction<T> : Instruction
    {
        T mTarget;
        string mMethodName;
        object[] mArguments;

        public MethodInstruction(T target, string methodName, object[] arguments, double timeToExecute)
        {
            mTarget = target;
            mMethodName = methodName;
            mArguments = arguments;
            TimeToExecute = timeToExecute;
        }

        public override void Execute()
        {
            typeof(T).GetMethod(mMethodName).Invoke(mTarget, mArguments);
        }
    }

    public static class InstructionManager
    {
        static List<Instruction> sInstructions = new List<Instruction>();

        public static void Add(Instruction instruction)
        {
            sInstructions.Add(instruction);
        }

        internal static void Execute()
        {
            foreach (Instruction instruction in sInstructions.Where(i => i.TimeToExecute <= TimeManager.CurrentTime).ToList())
            {
                sInstructions.Remove(instruction);
                instruction.Execute();
            }
        }
    }
}
