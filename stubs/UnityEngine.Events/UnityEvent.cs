// Stand-in for Unity's UnityEvent and UnityAction: listeners called in order; a change while invoking waits for the next invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private protected readonly List<Delegate> _calls = new List<Delegate>();

        /// <summary>
        /// Clears every listener; Unity's version keeps the persistent listeners set in the
        /// Inspector, which this stub lacks.
        /// </summary>
        public void RemoveAllListeners() => _calls.Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => _calls.Add(call);

        public void RemoveListener(UnityAction call) => _calls.RemoveAll(c => c.Equals(call));

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
