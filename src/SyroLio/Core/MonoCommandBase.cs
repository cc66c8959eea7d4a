using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// OnStart runs at Start, a frame after Execute, so callers attach responders first. A finished
    /// command destroys the GameObject it was created on, or only itself on a state machine's
    /// container.
    /// </summary>
    public abstract class MonoCommand : MonoBehaviour
    {
        private object[] _args;
        private bool _ownsGameObject;
        private bool _started;

        public bool IsRunning { get; private set; }

        public static T Execute<T>(params object[] args) where T : MonoCommand
        {
            var gameObject = new GameObject(typeof(T).Name);
            if (typeof(T).IsDefined(typeof(MonoCommandScopeApplicationAttribute), true))
                DontDestroyOnLoad(gameObject);

            var command = gameObject.AddComponent<T>();
            command.Run(args, true);
            return command;
        }

        internal void Run(object[] args, bool ownsGameObject)
        {
            _args = args;
            _ownsGameObject = ownsGameObject;
            IsRunning = true;
        }

        private void Start()
        {
            // Terminated before it started.
            if (IsRunning == false)
                return;

            foreach (MonoCommandTriggerAttribute trigger in GetType().GetCustomAttributes(typeof(MonoCommandTriggerAttribute), true))
            {
                trigger.OnCommandStart(this, _args);
            }
            _started = true;
            OnStart(_args);
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnFinishCommand(bool success)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected void FinishCommand(bool success = true)
        {
            if (IsRunning == false)
                return;

            IsRunning = false;
            OnFinishCommand(success);
            // A command terminated before it started has acquired nothing to release.
            if (_started)
                OnReleaseResources();

            if (_ownsGameObject)
                Destroy(gameObject);
            else
                Destroy(this);
        }

        public void Terminate(bool success)
        {
            FinishCommand(success);
        }
    }
}
