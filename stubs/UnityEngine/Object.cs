// Stand-in for the Unity engine's Object base class and the SerializeField and RequireComponent attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;

        private readonly int _id = ++_nextId;
        internal string _name;
        internal bool _destroyed;

        public string name
        {
            get => this is Component component ? component.gameObject._name : _name;
            set
            {
                if (this is Component component)
                {
                    component.gameObject._name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public int GetInstanceID() => _id;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static Object Instantiate(Object original) => Engine.Clone(original);

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Takes only a GameObject here, so passing a component throws on the cast; Unity accepts a
        /// component and keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target)._dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var gameObject in Engine.GameObjects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                var component = gameObject.GetComponent(type);
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj._destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object obj) => !IsNull(obj);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

        public override int GetHashCode() => _id;
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
