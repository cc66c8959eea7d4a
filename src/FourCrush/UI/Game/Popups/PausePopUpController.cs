/*
 * Pause popup: opening it sets the app model's paused flag and wires up three buttons. Resume
 * closes the popup, and menu loads the lobby scene and closes it. Restart opens a confirmation
 * popup; when that popup raises Restarted, this one raises ChangeState and closes. Every close
 * clears the paused flag.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Lobby;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Game.Popups
{
    public class PausePopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnResume;
        [SerializeField] private Button _btnMenu;
        [SerializeField] private Button _btnRestart;

        public event Action ChangeState;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            AppController.Instance.Model.IsPaused = true;
            _btnResume.onClick.AddListener(Close);
            _btnMenu.onClick.AddListener(OnMenuButtonClicked);
            _btnRestart.onClick.AddListener(OnRestartButtonClicked);
        }

        private void OnMenuButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            LoadScene<LobbySceneController>();
            Close();
        }

        private void OnRestartButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            var popup = PopUpManager.Instance.OpenPopUp<RestartPopUpController>();
            // Each press of restart opens another confirmation popup and subscribes to it.
            popup.Restarted += OnRestarted;
        }

        private void OnRestarted()
        {
            ChangeState.SafeInvoke();
            Close();
        }

        /// <summary>
        /// Resume, menu and a confirmed restart all end here, so the paused flag is cleared before
        /// the base close.
        /// </summary>
        protected override void Close()
        {
            AppController.Instance.Model.IsPaused = false;
            base.Close();
        }
    }
}
