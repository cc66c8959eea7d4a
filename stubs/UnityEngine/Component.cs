// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour with coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's component classes: a component reaches its object through the _gameObject
    /// field, and coroutine state lives in plain Coroutine records handed to Engine.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Active objects only, this one first.
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(_gameObject, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, List<T> result)
        {
            if (gameObject.activeInHierarchy)
            {
                result.AddRange(gameObject.GetComponents<T>());
                foreach (var child in gameObject.transform._children)
                {
                    Collect(child.gameObject, result);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _live;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine._done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator _routine;
        internal MonoBehaviour _owner;
        internal bool _endOfFrame;
        internal int _frame;
        internal double _until;
        internal bool _done;
    }

    /// <summary>
    /// Unity derives WaitForSeconds, WaitForEndOfFrame and Coroutine from YieldInstruction, but
    /// these stub classes have no such base.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
