// Stand-in for the Unity engine's GameObject: components, activity and lookup by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            _name = name;
            _isAsset = isAsset;
            // Every object starts with a RectTransform in this stub; in Unity a new GameObject
            // gets a plain Transform.
            var rect = new RectTransform();
            rect._gameObject = this;
            _components.Add(rect);
            transform = rect;
            if (!isAsset)
            {
                Engine.Register(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = Engine.AttachComponent(this, componentType);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var component in _components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (var component in _components)
            {
                if (component is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Matches on the object's own name only, while Unity also accepts a slash-separated
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var gameObject in Engine.GameObjects)
            {
                if (gameObject._name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }
}
