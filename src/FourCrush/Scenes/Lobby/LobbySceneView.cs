/*
 * Holds the lobby's serialized buttons, texts and coins widget, exposes them read-only for the
 * controller to wire up, and redraws them from a LobbySceneModel when that model changes.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using FourCrush.App;
using FourCrush.UI.Common.Components;

namespace FourCrush.Scenes.Lobby
{
    public sealed class LobbySceneView : MGMonoBehaviourWithModel<LobbySceneModel>
    {
        [SerializeField] private Button _moreGamesButton;
        [SerializeField] private Button _simpleGameButton;
        [SerializeField] private Button _levelGameButton;
        [SerializeField] private Button _multiplayerButton;
        [SerializeField] private Button _settingsButton;
        [SerializeField] private Button _leaderboardButton;
        [SerializeField] private Button _nightButton;
        [SerializeField] private Button _rateUsButton;
        /// <summary>
        /// Shows the best score; it is written only in OnModelChanged.
        /// </summary>
        [SerializeField] private Text _highScoreText;
        [SerializeField] private Text _continueBtnText;
        [SerializeField] private CoinsComponent _coinsComponent;

        public Button MoreGamesButton => _moreGamesButton;
        public Button SimpleGameButton => _simpleGameButton;
        public Button LevelGameButton => _levelGameButton;
        public Button MultiplayerButton => _multiplayerButton;
        public Button SettingsButton => _settingsButton;
        public Button LeaderboardButton => _leaderboardButton;
        public Button NightButton => _nightButton;
        public Button RateUsButton => _rateUsButton;
        public Text HighScoreText => _highScoreText;
        public Text ContinueBtnText => _continueBtnText;

        public CoinsComponent CoinsComponent => _coinsComponent;

        /// <summary>
        /// Runs on each model change. It writes the coin count and the app model's current best
        /// score as plain numbers, so 120 coins shows as "120". It then re-applies the current UI
        /// mode through AppController, so mode-dependent visuals match after each refresh.
        /// </summary>
        protected override void OnModelChanged(LobbySceneModel model)
        {
            _coinsComponent.CoinsText.text = model.Coins.ToString();
            _highScoreText.text = model.AppModel.CurrentBestScore.ToString();
            AppController.Instance.ChangeUIMode(AppController.Instance.Model.CurrentMode);
        }
    }
}
