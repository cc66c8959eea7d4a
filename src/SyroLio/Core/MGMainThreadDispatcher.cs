/*
 * Lets other threads pass work to Unity's main thread. Enqueue adds an iterator under a lock, and
 * Update drains the whole queue each frame, starting each iterator as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.Core
{
    public sealed class MGMainThreadDispatcher : MonoBehaviour
    {
        private readonly Queue<IEnumerator> _executionQueue = new Queue<IEnumerator>();

        public void Enqueue(IEnumerator action)
        {
            lock (_executionQueue)
            {
                _executionQueue.Enqueue(action);
            }
        }

        public void Enqueue(System.Action action)
        {
            Enqueue(ActionWrapper(action));
        }

        private void Update()
        {
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    StartCoroutine(_executionQueue.Dequeue());
                }
            }
        }

        /// <summary>
        /// Wraps an action as a one-step iterator, so the action runs when StartCoroutine begins it
        /// inside Update.
        /// </summary>
        IEnumerator ActionWrapper(System.Action a)
        {
            a();
            yield return null;
        }
    }
}
