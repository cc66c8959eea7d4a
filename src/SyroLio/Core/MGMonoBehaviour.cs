/*
 * MonoBehaviour base whose CachedTransform reads transform on first access and returns the stored
 * reference after that.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public class MGMonoBehaviour : MonoBehaviour
    {
        private Transform _cachedTransform;

        public Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                    _cachedTransform = transform;
                return _cachedTransform;
            }
        }
    }
}
