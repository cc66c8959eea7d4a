// Stand-in for the player loop behind the service stand-ins and tweens: a hidden object kept across scenes runs their work on later frames.
using System;
using System.Collections;

namespace UnityEngine.Events
{
    internal sealed class HiddenRunner : MonoBehaviour
    {
        private static HiddenRunner _instance;

        internal static void Run(IEnumerator routine)
        {
            if (_instance == null)
            {
                var go = new GameObject("HiddenRunner");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<HiddenRunner>();
            }
            _instance.StartCoroutine(routine);
        }

        internal static void Later(Action action) => Run(NextFrame(action));

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
