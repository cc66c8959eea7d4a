using System;
using System.Collections;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Coroutine
{
    /// <summary>
    /// Runs coroutines on one object kept across scenes, so they outlive their callers. The
    /// returned handle can be stopped from any MonoBehaviour.
    /// </summary>
    public sealed class CoroutineRunner : MonoSingleton<CoroutineRunner>
    {
        public static UnityEngine.Coroutine Run(IEnumerator routine)
        {
            return Instance.StartCoroutine(routine);
        }

        public static UnityEngine.Coroutine Wait(float seconds, Action action)
        {
            return Run(WaitRoutine(seconds, action));
        }

        /// <summary>
        /// Ticks every interval with the elapsed time until duration has passed, then calls finish.
        /// </summary>
        public static UnityEngine.Coroutine EverySeconds(float duration, float interval, Action<float> tick, Action finish = null)
        {
            return Run(EverySecondsRoutine(duration, interval, tick, finish));
        }

        private static IEnumerator WaitRoutine(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private static IEnumerator EverySecondsRoutine(float duration, float interval, Action<float> tick, Action finish)
        {
            float elapsed = 0;
            while (elapsed < duration)
            {
                yield return new WaitForSeconds(interval);
                elapsed += interval;
                tick(elapsed);
            }
            finish.SafeInvoke();
        }
    }
}
