/*
 * Describes which command type to run on which state machine with which arguments, for group and
 * sequence commands; StateCommand supplies an empty start step.
 */
using System;


namespace SyroLio.Core
{
    public sealed class StateCommandExecutionDescription
    {
        public readonly StateMachine StateMachine;
        public readonly Type CommandType;
        public readonly object[] Arguments;

        /// <summary>
        /// Because arguments is params, a call without extra values stores an empty array, not
        /// null.
        /// </summary>
        public StateCommandExecutionDescription(StateMachine stateMachine, Type commandType, params object[] arguments)
        {
            StateMachine = stateMachine;
            CommandType = commandType;
            Arguments = arguments;
        }
    }

	public class StateCommand : MonoCommand<StateCommand>
	{
		public StateCommand(){}
		
		protected override void OnStart(object[] args)
		{

		}
	}
}
