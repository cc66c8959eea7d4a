/*
 * State command that reports its outcome through events. Stop terminates with false and then
 * raises OnFail. Subclasses call Finish, which raises OnExecute before FinishCommand(success),
 * even when success is false.
 */
using System;
using SyroLio.Core;
using SyroLio.Extentions;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class PowerUpCommand : StateCommand
    {
        public event Action<StateCommand> OnExecute;
        public event Action<StateCommand> OnFail;

        public void Stop()
        {
            Terminate(false);
            OnFail.SafeInvoke(this);
        }

        protected void Finish(bool success = true)
        {
            OnExecute.SafeInvoke(this);
            FinishCommand(success);
        }
    }
}
