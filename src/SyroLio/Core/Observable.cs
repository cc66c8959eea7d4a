using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyroLio.Core
{
    [Serializable]
    public class Observable
    {
        /// <summary>
        /// Not serialized, so it is created on first use after deserialization.
        /// </summary>
        [NonSerialized]
        private List<IObserver> _observers;

        public Observable()
        {
        }

        protected Observable(SerializationInfo info, StreamingContext context)
        {
        }

        private List<IObserver> Observers
        {
            get { return _observers ?? (_observers = new List<IObserver>()); }
        }

        public void AddObserver(IObserver observer)
        {
            Observers.Add(observer);
        }

        public void RemoveObserver(IObserver observer)
        {
            Observers.Remove(observer);
        }

        /// <summary>
        /// Notifies a copy of the list, so observers may add or remove themselves meanwhile.
        /// </summary>
        public void SetChanged()
        {
            foreach (var observer in Observers.ToArray())
            {
                observer.OnObjectChanged(this);
            }
        }
    }
}
