/*
 * Drives the lobby screen: on start it wires each lobby button to a handler, sets the continue
 * button's label from the saved field config, and attaches a LobbySceneModel built on the app
 * model so the view can show coins and best score. Each handler plays the button sound, then opens
 * a popup, loads the game scene or flips between day and night mode. OnReleaseResources removes
 * the same listeners and detaches the model, so it pairs with OnStart.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using SyroLio.Core;
using SyroLio.Coroutine;
using FourCrush.UI;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Config;
using FourCrush.App;
using FourCrush.UI.Lobby.Popups;
using UnityEngine.Events;
using FourCrush.UI.Common.Popups;
using Sources.FourCrush;

namespace FourCrush.Scenes.Lobby
{
    [UISceneName("Lobby")]
    public class LobbySceneController : UISceneController
    {
        #region Fields

        [SerializeField] private LobbySceneView _view;

        #endregion

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Each listener added here has a matching RemoveListener in OnReleaseResources, so
            // adding a button means editing both lists.
            _view.MoreGamesButton.onClick.AddListener(OnMoreGamesButtonClicked);
            _view.SimpleGameButton.onClick.AddListener(OnSimpleGameButtonClicked);
            _view.LevelGameButton.onClick.AddListener(OnLevelGameButtonClicked);
            _view.MultiplayerButton.onClick.AddListener(OnMultiplayerButtonClicked);
            _view.SettingsButton.onClick.AddListener(OnSettingsButtonClicked);
            _view.LeaderboardButton.onClick.AddListener(OnLeaderboardButtonClicked);
            _view.NightButton.onClick.AddListener(OnNightButtonClicked);
            _view.RateUsButton.onClick.AddListener(OnRateUsButtonClicked);
            _view.CoinsComponent.CoinsButton.onClick.AddListener(OnCoinsButtonClicked);

            // The label becomes "Simple game" when no config loads or the loaded one is the
            // default; any other config leaves the label as it is set in the scene.
            var config = FieldConfig.Load(FieldConfig.FileName);

            if(config == null)
                _view.ContinueBtnText.text = "Simple game";
            else if(config.IsDefaultConfig)
                _view.ContinueBtnText.text = "Simple game";

            // The model is assigned before SetChanged so that the first change notification
            // reaches the view and fills the coins and best score texts.
            _view.Model = new LobbySceneModel(AppController.Instance.Model);
            _view.Model.SetChanged();
        }

        protected override void OnReleaseResources()
        {
            _view.MoreGamesButton.onClick.RemoveListener(OnMoreGamesButtonClicked);
            _view.SimpleGameButton.onClick.RemoveListener(OnSimpleGameButtonClicked);
            _view.LevelGameButton.onClick.RemoveListener(OnLevelGameButtonClicked);
            _view.MultiplayerButton.onClick.RemoveListener(OnMultiplayerButtonClicked);
            _view.SettingsButton.onClick.RemoveListener(OnSettingsButtonClicked);
            _view.LeaderboardButton.onClick.RemoveListener(OnLeaderboardButtonClicked);
            _view.NightButton.onClick.RemoveListener(OnNightButtonClicked);
            _view.RateUsButton.onClick.RemoveListener(OnRateUsButtonClicked);
            _view.CoinsComponent.CoinsButton.onClick.RemoveListener(OnCoinsButtonClicked);
            // Detaches the lobby model from the app model, so the app model no longer notifies it
            // once the scene is released.
            _view.Model.ReleaseResources();

            base.OnReleaseResources();
        }
        
        #region Common Methods

        private void OnMoreGamesButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<MoreGamesPopUpController>();
        }

        private void OnSimpleGameButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            LoadScene<GameSceneController>();
        }

        /// <summary>
        /// Plays the click sound and nothing else.
        /// </summary>
        private void OnLevelGameButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
        }

        private void OnMultiplayerButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
        }

        private void OnSettingsButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<SettingsPopUpController>(AppController.Instance.Model);
        }

        private void OnLeaderboardButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<GooglePlayPopUpController>();
        }

        private void OnNightButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            // Day gives Night, and any other current mode gives Day; the log line shows the mode
            // as it was before the change.
            var mode = AppController.Instance.Model.CurrentMode == Mode.Day ? Mode.Night : Mode.Day;
            Debug.Log(AppController.Instance.Model.CurrentMode);
            AppController.Instance.ChangeUIMode(mode);
        }

        private void OnCoinsButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<ShopPopUpController>(false);
        }

        private void OnRateUsButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<RateUsPopUpController>();
        }

        #endregion
    }
}
