/*
 * Shows its GameObject only while the app's UI mode equals the mode picked in the inspector, and
 * hides it otherwise.
 */
using UnityEngine;
using SyroLio.Core;
using SyroLio.Data.Serialization;
using FourCrush.App;
using Sources.FourCrush.Configs;

namespace FourCrush.UI.Common.Components
{
    public class NightModeObjectEnabler : MonoBehaviour
    {
        #region Fields

        [SerializeField] private Mode _selectedMode;

        #endregion

        /// <summary>
        /// The handler deactivates this same object, so the subscription is made in Awake and
        /// dropped in OnDestroy rather than in OnEnable and OnDisable; it has to keep listening
        /// while inactive in order to turn itself back on.
        /// </summary>
        private void Awake()
        {
            Init();
        }

        protected virtual void Init()
        {
            AppController.Instance.UIModeChanged += OnUiModeChanged;
            OnUiModeChanged(AppController.Instance.Model.CurrentMode);
        }

        protected virtual void OnUiModeChanged(Mode mode)
        {
            gameObject.SetActive(mode == _selectedMode);
            GlobalConfig config = new GlobalConfig(string.Empty);
            config.Model = AppController.Instance.Model;
        }

        private void OnDestroy()
        {
            AppController.Instance.UIModeChanged -= OnUiModeChanged;
        }

    }
}
