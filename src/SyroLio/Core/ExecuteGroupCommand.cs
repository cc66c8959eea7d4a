/*
 * Starts every described command at once and finishes when all of them have reported. OnStart
 * executes each description on its state machine, subscribes to the command's token and tracks it
 * in _executingCommands. Each success or fault removes the command from that list and records it
 * as succeeded or faulted. The last report calls OnFinish, which succeeds only if nothing faulted.
 * An empty description list finishes immediately.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    public sealed class ExecuteGroupCommand : ExecuteSetCommand
    {
        private List<StateCommandExecutionDescription> _executionDescriptions;
        private List<StateCommand> _executingCommands;
        
        public ExecuteGroupCommand() {  }

        public int ExecutionsCount { get { return _executionDescriptions.Count; } }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be a List<StateCommandExecutionDescription>; any other type makes the
            // cast throw.
            _executionDescriptions = (List<StateCommandExecutionDescription>)args[0];
            _executingCommands = new List<StateCommand>();

            foreach (var execution in _executionDescriptions )
            {
                StateCommand command = null;
                if(execution.Arguments != null)
                    command = execution.StateMachine.Execute(execution.CommandType, execution.Arguments);
                else
                    command = execution.StateMachine.Execute(execution.CommandType);
                // Subscribing after Execute returns means this relies on the command reporting
                // later through its token.
                command.AsyncToken.AddResponder(new Responder<StateCommand>(OnSuccess, OnFault));

                _executingCommands.Add(command);
            }
            
            if(_executingCommands.Count == 0)
                OnFinish();
        }

        private void OnSuccess(StateCommand command)
        {
            OnResult(command, true);
        }

        private void OnFault(StateCommand command)
        {
            OnResult(command, false);
        }

        private void OnResult(StateCommand command, bool success)
        {
            // Reports that arrive once the group is no longer running are ignored, so they neither
            // change the lists nor finish the command again.
            if (IsRunning == false)
                return;

            _executingCommands.Remove(command);

            if (success == false)
                FaultedCommands.Add(command);
            else
                SucceedCommands.Add(command);

            if (_executingCommands.Count == 0)
                OnFinish();
        }
    }
}
