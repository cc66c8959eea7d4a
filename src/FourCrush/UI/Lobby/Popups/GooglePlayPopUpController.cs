/*
 * Popup with two buttons. Each plays the button sound and then opens either the social service's
 * leaderboard screen or its achievements screen. Neither button closes the popup.
 */
using SyroLio.Social;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Lobby.Popups
{
    public class GooglePlayPopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnLeaderboard;
        [SerializeField] private Button _btnAchievements;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _btnLeaderboard.onClick.AddListener(OnLeaderboardButtonClicked);
            _btnAchievements.onClick.AddListener(OnAchievementsButtonClicked);
        }

        private void OnLeaderboardButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            SocialManager.ShowLeaderboardUI();
        }

        private void OnAchievementsButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            SocialManager.ShowAchievementsUI();
        }
    }
}
