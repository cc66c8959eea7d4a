/*
 * Maps component types to Resources paths in one static dictionary, which PopUpManager fills
 * through Bind and UnbindAll. CreateInstance loads the bound prefab on each call and clones it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SyroLio.UI
{
    /// <summary>
    /// Instantiates the prefab bound to a component type, loaded from Resources.
    /// </summary>
    public static class PrefabFactory
    {
        private static readonly Dictionary<Type, string> _paths = new Dictionary<Type, string>();

        internal static void Bind(Type type, string path)
        {
            // Binding a type again replaces its earlier path.
            _paths[type] = path;
        }

        internal static void UnbindAll()
        {
            _paths.Clear();
        }

        public static T CreateInstance<T>() where T : Component
        {
            return (T)CreateInstance(typeof(T));
        }

        public static Component CreateInstance(Type type)
        {
            // Loading with a component type returns that component on the prefab, so Instantiate
            // clones the whole GameObject and returns the clone's component; an unbound type
            // throws KeyNotFoundException.
            return (Component)Object.Instantiate(Resources.Load(_paths[type], type));
        }
    }
}
