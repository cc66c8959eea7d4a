/*
 * Keeps a single instance per key computed by MakeKey. Add merges a duplicate into the stored item
 * and returns the stored one, so callers should keep the returned object rather than the one they
 * passed. Get logs a warning and returns default(T) for an unknown key, which is null for
 * reference types.
 */
using System.Collections.Generic;
using SyroLio.Log;

namespace SyroLio.Core
{
    public abstract class IdentityMap<T>
    {
        private readonly Dictionary<string, T> _items;

        protected abstract string MakeKey(T item);
        protected abstract void Merge(T currentItem, T updatedItem);

        public IdentityMap()
        {
            _items = new Dictionary<string, T>();
        }

        public T Add(T item)
        {
            var key = MakeKey(item);
            if (_items.ContainsKey(key))
                Merge(_items[key], item);
            else
                _items.Add(key, item);

            return _items[key];
        }

        public T Get(string key)
        {
            if (_items.ContainsKey(key) == false)
            {
				MonoLog.LogWarning(MonoLogChannel.Core, "Object with key " + key + " does not exists");
				return default(T);
            }

            return _items[key];
        }

        public bool Contains(string key)
        {
            return _items.ContainsKey(key);
        }

    }
}
