/*
 * Runs described commands one at a time from a queue, starting each only after the previous one
 * has reported through its token. Success and fault both record the command and move on to the
 * next description. OnFinish runs when the queue is empty, and the sequence succeeds only if no
 * command faulted.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    public sealed class ExecuteSequenceCommand : ExecuteSetCommand
    {
        private Queue<StateCommandExecutionDescription> _executionDescriptions;
        
        public ExecuteSequenceCommand() {  }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // The queue is consumed with Dequeue, so the caller's queue is empty once the sequence
            // has run through it.
            _executionDescriptions = (Queue<StateCommandExecutionDescription>)args[0];         
            ExecuteNext();
        }

        private void ExecuteNext()
        {
            // An empty queue at start finishes at once with zero faults, which counts as success.
            if(_executionDescriptions.Count > 0)
            {
                var execution = _executionDescriptions.Dequeue();
                StateCommand command = null;
                if(execution.Arguments != null)
                    command = execution.StateMachine.Execute(execution.CommandType, execution.Arguments);
                else
                    command = execution.StateMachine.Execute(execution.CommandType);
                command.AsyncToken.AddResponder(new Responder<StateCommand>(OnSuccess, OnFault));
            }
            else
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
            // Late reports after the sequence stopped running are dropped, so they cannot start
            // further commands.
            if (IsRunning == false)
                return;

            // A fault does not stop the sequence; the next command still runs.
            if(success==false)
                FaultedCommands.Add(command);
            else
                SucceedCommands.Add(command);

            ExecuteNext();
        }
    }
}
