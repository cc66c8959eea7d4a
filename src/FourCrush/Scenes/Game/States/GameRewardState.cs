/*
 * Handles the end of a game. It records a new best score, plays the game-over sound, and adds the
 * score to a lifetime total kept in PlayerPrefs. It then reports achievement progress and the
 * leaderboard score through SocialManager and opens the game-over pop-up. The pop-up's buttons
 * lead either to a fresh game through GameInitializationState or back to GamePlayState.
 */
using FourCrush.App;
using FourCrush.UI;
using FourCrush.UI.Game.Popups;
using SyroLio.Core;
using SyroLio.Social;
using SyroLio.UI;
using UnityEngine;

namespace FourCrush.Scenes.Game.States
{
    public class GameRewardState : GameState
    {
        private GameOverPopUpController _popup;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            
            var score = Controller.View.Model.CurrentScore;
            // The best score changes only when this game's score is strictly higher.
            if (AppController.Instance.Model.CurrentBestScore < score)
            {
                AppController.Instance.Model.CurrentBestScore = score;
            }
            SoundManager.Instance.PlayEffect(SoundEffect.GameOver);
            
            #region Achievement

            // A missing key counts as zero, so the first finished game starts the total at its own
            // score.
            var total_score = (PlayerPrefs.HasKey("total_score")) ? PlayerPrefs.GetInt("total_score") : 0;

            total_score += score;

            PlayerPrefs.SetInt("total_score", total_score);
            
            // Every threshold the total strictly exceeds is reported, not just the highest. A
            // total of 3500 reports the three entries for 3000, 1000 and 500, while a total of
            // exactly 500 reports none.
            if (total_score > 10000)
            {
                SocialManager.ReportProgress("YOUR_CHAMPION_ACHIEVEMENT_ID", (uint) total_score);
            }
            if (total_score > 7000)
            {
                SocialManager.ReportProgress("YOUR_MATCH_MAKER_ACHIEVEMENT_ID", (uint) total_score);
            }
            if (total_score > 5000)
            {
                SocialManager.ReportProgress("YOUR_ADDICTED_ACHIEVEMENT_ID", (uint) total_score);
            }
            if (total_score > 3000)
            {
                SocialManager.ReportProgress("YOUR_PRO_CRUSHER_ACHIEVEMENT_ID", (uint) total_score);
            }
            if (total_score > 1000)
            {
                SocialManager.ReportProgress("YOUR_CRUSHER_ACHIEVEMENT_ID", (uint) total_score);
            }
            if (total_score > 500)
            {
                SocialManager.ReportProgress("YOUR_BEGINNER_ACHIEVEMENT_ID", (uint) total_score);
            }
            
            #endregion
            
            SocialManager.ReportScore("YOUR_BEST_SCORE_LEADERBOARD_ID", score);
            
            _popup = PopUpManager.Instance.OpenPopUp<GameOverPopUpController>(score);
            _popup.NewGame += OnNewGameButtonClick;
            _popup.BoosterClose += OnBoosterCloseButtonClick;
            // ModelUpdate from the pop-up only marks the view model changed.
            _popup.ModelUpdate += () => { Controller.View.Model.SetChanged(); };
        }

        private void OnNewGameButtonClick()
        {
            // Both button handlers are detached after the transition, so this pop-up's buttons no
            // longer reach this state.
            Controller.StateMachine.ApplyState<GameInitializationState>(false);
            _popup.NewGame -= OnNewGameButtonClick;
            _popup.BoosterClose -= OnBoosterCloseButtonClick;
        }

        private void OnBoosterCloseButtonClick()
        {
            Controller.StateMachine.ApplyState<GamePlayState>();
            _popup.NewGame -= OnNewGameButtonClick;
            _popup.BoosterClose -= OnBoosterCloseButtonClick;
        }
    }
}
