/*
 * Shows the final score when a game ends and routes the player's choice. The player can continue
 * into the booster shop, start a new game, return to the lobby, share the score or open the rating
 * popup. Initialize reads the score from args[0] and opens a loading popup two seconds later; this
 * popup's own object is switched on when that loading popup closes. The caller's BoosterClose,
 * NewGame and ModelUpdate callbacks report which way the player went, and BoosterClose and
 * ModelUpdate are passed on to the booster shop.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Lobby;
using FourCrush.UI.Common.Popups;
using FourCrush.UI.Lobby.Popups;
using SyroLio.Coroutine;
using SyroLio.Core;
using SyroLio.UI;
using Sources.FourCrush.Configs;
using Sources.FourCrush.UI;
using UnityEngine;

namespace FourCrush.UI.Game.Popups
{
    public class GameOverPopUpController : UIPopUpControllerWithAnimation
    {
        [SerializeField] private GameOverPopUpView _view;

        public Action BoosterClose;
        
        public Action NewGame;

        public Action ModelUpdate;
        
        public int _currentScore;

        public override void Initialize(params object[] args)
        {
            _view.MenuButton.onClick.AddListener(OnMenuButtonClicked);
            _view.StayButton.onClick.AddListener(OnStayButtonClicked);
            _view.NewGameButton.onClick.AddListener(OnNewGameButtonClicked);
            _view.ShareButton.onClick.AddListener(OnShareButtonClicked);
            _view.RateButton.onClick.AddListener(OnRateButtonClicked);

            // args[0] must be a boxed int; anything else throws InvalidCastException. The score is
            // also used in the share text.
            _currentScore = (int)args[0];
            _view.ScoreText.text = _currentScore.ToString();
            CoroutineRunner.Wait(2F, OnTimerEnded);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            
            _view.MenuButton.onClick.RemoveListener(OnMenuButtonClicked);
            _view.StayButton.onClick.RemoveListener(OnStayButtonClicked);
            _view.NewGameButton.onClick.RemoveListener(OnNewGameButtonClicked);
            _view.ShareButton.onClick.RemoveListener(OnShareButtonClicked);
            _view.RateButton.onClick.RemoveListener(OnRateButtonClicked);
        }

        private void OnStayButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            var popup = PopUpManager.Instance.OpenPopUp<BoostersShopPopUpController>();

            // Plain assignment replaces any callbacks already on the new popup, so the booster
            // shop's close and model changes reach this popup's listeners.
            popup.BoosterClose = BoosterClose;
            popup.ModelUpdate = ModelUpdate;
            Close();
        }

        private void OnNewGameButtonClicked()
        {
            // The field config is reset and the model saved before NewGame fires, so listeners see
            // the reset state.
            FieldConfig.Reset();
            
            var globalConfigModel = new GlobalConfig(String.Empty)
            {
                Model = AppController.Instance.Model
            };
            
            globalConfigModel.Save();

            NewGame.SafeInvoke();
            
            Close();
        }

        private void OnMenuButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            new GlobalConfig(String.Empty) { Model = AppController.Instance.Model }.Save();
            LoadScene<LobbySceneController>();
            Close();
        }
        
        private void OnShareButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            NativeShare.Share($"My best score is = {_currentScore}\nhttp://links.example/share", string.Empty, string.Empty, "Four Crush", "text/html", false, "Select sharing app");
        }
        
        private void OnRateButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<RateUsPopUpController>();
        }
        
        private void OnTimerEnded()
        {
            // false is passed as the loading popup's argument, and the loading popup's Closed
            // event reveals this popup.
            var popup = PopUpManager.Instance.OpenPopUp<LoadingPopUpController>(false);
            popup.Closed += OnGameOverPopupShow;
        }

        private void OnGameOverPopupShow(UIPopUpController controller)
        {
            // Hides HolderObject and turns on this popup's own object; in this file it is turned
            // on only here.
            _view.HolderObject.SetActive(false);
            _transform.gameObject.SetActive(true);
        }
    }
}
