/*
 * Shared base for group and sequence commands. OnStart creates fresh fault and success lists for
 * each run. OnFinish ends the command as successful only when FaultedCommands is empty.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    public abstract class ExecuteSetCommand : StateCommand
    {
        protected ExecuteSetCommand() {  }

        public int FaultsCount { get { return FaultedCommands.Count; } }
        public List<StateCommand> FaultedCommands { get; protected set; }
        public List<StateCommand> SucceedCommands { get; protected set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            FaultedCommands = new List<StateCommand>();
            SucceedCommands = new List<StateCommand>();
        }

        protected void OnFinish()
        {
            FinishCommand(FaultsCount == 0);
        }

    }
}
