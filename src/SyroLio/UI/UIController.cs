using System.Collections;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// Registers with UIManager and polls its arguments at Awake, so they pair with the scene or
    /// pop-up just created; OnStart receives them at Start.
    /// </summary>
    public abstract class UIController : MGMonoBehaviour
    {
        private object[] _args;

        private void Awake()
        {
            UIManager.RegisterController(this);
            _args = UIManager.PollArgs(this);
            OnInitialize();
        }

        private void Start()
        {
            OnStart(_args);
        }

        private void OnDestroy()
        {
            OnReleaseResources();
            UIManager.UnregisterController();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected void LoadScene<T>(params object[] args) where T : UISceneController
        {
            UIManager.Load(typeof(T), args);
        }

        /// <summary>
        /// OnScheduledUpdate runs after the given seconds, and again every as many when repeat.
        /// </summary>
        protected void ScheduleUpdate(float seconds, bool repeat)
        {
            StartCoroutine(ScheduledUpdate(seconds, repeat));
        }

        protected virtual void OnScheduledUpdate()
        {
        }

        private IEnumerator ScheduledUpdate(float seconds, bool repeat)
        {
            do
            {
                yield return new WaitForSeconds(seconds);
                OnScheduledUpdate();
            } while (repeat);
        }
    }
}
