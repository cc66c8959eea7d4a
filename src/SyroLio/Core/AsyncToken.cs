/*
 * Holds one command and a list of responders, and passes the command's completion on to them:
 * FireResponse calls each responder's result, and FireFault calls each responder's fault. While
 * either method is iterating, _lockResponders is set, so AddResponder and RemoveResponder log a
 * warning and change nothing. AsyncTokenAdapter subscribes to a StateCommand's own token and
 * re-fires that success or fault to its own responders. It exposes the command cast to
 * TDestination.
 */
using System;
using System.Collections.Generic;
using SyroLio.Log;

namespace SyroLio.Core
{
    //asynctoken design pattern depicted here: http://martinfowler.com/bliki/AsyncToken.html
    //adapter for async functions depicted here: http://martinfowler.com/eaaDev/AsyncAdapter.html
    //thanks a lot for the great software engineers !
    public class AsyncToken<T>
    {
        private readonly List<Responder<T>> _responders;
        private T _command;
        private bool _lockResponders;
        public AsyncToken(T command)
        {
            _responders = new List<Responder<T>>();
            _command = command;
        }
        
        public void AddResponder(Responder<T> responder)
        {
            if(_lockResponders==true)
            {
                MonoLog.LogWarning(MonoLogChannel.DeepDraratorCore, "Add responder on fire response");
                return;
            }
            _responders.Add(responder);
        }

        public void RemoveResponder(Responder<T> responder)
        {
            if (_lockResponders == true)
            {
                MonoLog.LogWarning(MonoLogChannel.DeepDraratorCore, "Remove responder on fire response");
                return;
            }
            _responders.Remove(responder);
        }

        internal void FireResponse()
        {
            // The flag is raised before the foreach because a responder that added or removed a
            // responder would otherwise change the list mid-iteration, and List<T> enumeration
            // would throw.
            _lockResponders = true;

            foreach (var responder in _responders)
            {
                try
                {
                    // Each responder's exception is caught and logged, so one failing responder
                    // does not stop the later ones from being called.
                    responder.result(_command);
                }
                catch (Exception e)
                {
                    MonoLog.LogException(e);
                }
            }
            _lockResponders = false;
        }

        internal void FireFault()
        {
            _lockResponders = true;
            foreach (var responder in _responders)
            {
                // A fault handler is optional and skipped when null, while result is always
                // invoked.
                if (responder.fault != null)
                {
                    responder.fault(_command);
                }
            }
            _lockResponders = false;
        }

    }

    public sealed class AsyncTokenAdapter<TSource, TDestination>  : AsyncToken<TDestination> where TSource : StateCommand where TDestination : class
    {
        /// <summary>
        /// The cast uses as, so the base token holds null when the source command is not a
        /// TDestination.
        /// </summary>
        public AsyncTokenAdapter(TSource command) : base(command as TDestination)
        {
            command.AsyncToken.AddResponder(new Responder<StateCommand>(OnSuccess, OnFault));
        }

        private void OnSuccess(StateCommand command)
        {
            FireResponse();
        }

        private void OnFault(StateCommand command)
        {
            FireFault();
        }
    }
}
