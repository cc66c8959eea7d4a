using System;

namespace SyroLio.Core
{
    /// <summary>
    /// States run as components on the container's GameObject. ApplyState ends the current state
    /// at once; Execute starts a command beside it.
    /// </summary>
    public sealed class StateMachine
    {
        private readonly IStateMachineContainer _container;
        private StateCommand _currentState;

        public StateMachine(IStateMachineContainer container)
        {
            _container = container;
        }

        public void ApplyState<T>(params object[] args) where T : StateCommand
        {
            if (_currentState != null)
                _currentState.Terminate(true);

            _currentState = Execute(typeof(T), args);
        }

        public StateCommand Execute(Type type, params object[] args)
        {
            var command = (StateCommand)_container.GameObject.AddComponent(type);
            command.Run(args, false);
            return command;
        }
    }
}
