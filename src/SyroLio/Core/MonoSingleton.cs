using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Instance finds the component or creates it on a new GameObject; either way it is kept
    /// across scenes and Init runs once.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();

                    DontDestroyOnLoad(_instance.gameObject);
                    _instance.Init();
                }
                return _instance;
            }
        }

        protected virtual void Init()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        private void OnDestroy()
        {
            OnReleaseResources();
        }
    }
}
