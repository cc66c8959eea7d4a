using System;

namespace SyroLio.Core
{
    public sealed class MonoCommandCache : Attribute
    { }

    /// <summary>
    /// Command will be planted on Drarator application cycle
    /// </summary>
    public sealed class MonoCommandScopeApplicationAttribute : MonoCommandScopeAttribute
    {
        public MonoCommandScopeApplicationAttribute() : base(true) {  }
    }

    /// <summary>
    /// Command will be planted on {_monoCommands} of MonoApplication MonoBehaviour component
    /// Application will take control on the command execution
    /// </summary>
    public class MonoCommandScopeAttribute : Attribute
    {
        /// <summary>
        /// True for application scope, false for scene scope. Each subclass fixes the value.
        /// </summary>
        public readonly bool IsApplication;

        public MonoCommandScopeAttribute(bool application)
        {
            IsApplication = application;
        }
    }

    /// <summary>
    /// Command will be planted on Drarator scene cycle
    /// </summary>
    public sealed class MonoCommandScopeSceneAttribute : MonoCommandScopeAttribute
    {
        public MonoCommandScopeSceneAttribute() : base(false) {  }
    }

    /// <summary>
    /// Base class of trigger attribute. Trigger attribute provides additional features for command
    /// </summary>
    public abstract class MonoCommandTriggerAttribute : Attribute
    {

        protected MonoCommandTriggerAttribute()
        {
            
        }
        
        /// <summary>
        /// Default does nothing. It receives the command and its start arguments.
        /// </summary>
        public virtual void OnCommandStart(MonoCommand command, object[] args)
        {
        }
    }

    /// <summary>
    /// T is meant to be the concrete command itself, so the token hands responders a typed command.
    /// If T is a different type, "this as T" gives null.
    /// </summary>
    public abstract class MonoCommand<T> : MonoCommand where T : MonoCommand<T> , new()
    {
        public MonoCommand()
        {
            AsyncToken = new AsyncToken<T>(this as T);
        }

        public AsyncToken<T> AsyncToken { get; private set; }

        /// <summary>
        /// Sealed so every finish goes through the token. Success fires the responders' result
        /// callbacks, failure their fault callbacks.
        /// </summary>
        protected sealed override void OnFinishCommand(bool success = true)
        {
            if (success)
            {
                AsyncToken.FireResponse();
            }
            else
            {
                AsyncToken.FireFault();
            }
        }

    }
}
