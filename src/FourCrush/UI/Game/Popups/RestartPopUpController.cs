/*
 * Confirmation popup for restarting: confirming plays the button sound, resets FieldConfig, raises
 * Restarted and then closes.
 */
using System;
using FourCrush.Scenes.Game.Config;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Game.Popups
{
    public class RestartPopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnConfirm;

        public event Action Restarted;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _btnConfirm.onClick.AddListener(OnConfirmButtonClicked);
        }

        private void OnConfirmButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            // The reset happens before Restarted fires, so listeners already see the reset state.
            FieldConfig.Reset();
            Restarted.SafeInvoke();
            Close();
        }
    }
}
