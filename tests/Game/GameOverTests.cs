// Game over and pause.
using System.Linq;
using FourCrush.App;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.States;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Game
{
    public class GameOverTests
    {
        /// <summary>
        /// Each achievement with the total it must exceed to be reported; being equal to the
        /// threshold is not enough.
        /// </summary>
        private static readonly (string Id, int Above)[] Achievements =
            { ("BEGINNER", 500), ("CRUSHER", 1000), ("PRO_CRUSHER", 3000), ("ADDICTED", 5000), ("MATCH_MAKER", 7000), ("CHAMPION", 10000) };

        // A saved game whose field has no room for the current shape: it is over as it starts.
        private static Session GameOver(int score, string prefs = "")
        {
            // The saved field has 11 rows of 11 'R' cells, so the next shape has no room; the
            // saved best score is 50.
            var game = new Session("\"CurrentBestScore\":50", Session.Field(string.Join("/", Enumerable.Repeat(new string('R', 11), 11)), "B", "B", score));
            // Player preferences are written before the game starts, so the saved total is in
            // place when it loads.
            game.Write("playerprefs.txt", prefs);
            // Starting a simple game loads the saved field, and after 0.1 s the game is already
            // over.
            game.Run("click _simpleGameButton", "wait 0.1");
            return game;
        }

        [Fact]
        public void GameOverReportsScoresShowsTheInterstitialSharesRatesAndGoesToTheMenu()
        {
            // The stored total of 100 plus this score of 600 is saved as 700, and 600 replaces the
            // saved best of 50.
            using var game = GameOver(600, "total_score\t100\n");
            Assert.Contains("Sound: GameOver", game.Log);
            Assert.Contains("Popup - GameOver(Clone)/_view/_scoreText: 600\n", game.Run("show"));
            Assert.Equal(600, AppController.Instance.Model.CurrentBestScore);
            Assert.Equal("total_score\t700\n", game.Saved("playerprefs.txt"));
            // The interstitial does not appear within 1.8 s of the game over, but it does within
            // another 0.3 s; the loading screen is not open.
            Assert.DoesNotContain("Ad: shown video", game.Run("wait 1.8"));
            Assert.Contains("Ad: shown video", game.Run("wait 0.3"));
            Assert.False(Session.Open("Loading"));
            Assert.Contains("Share: Four Crush: My best score is = 600\nhttp://links.example/share", game.Run("click _shareButton"));
            Assert.Contains("OpenURL: http://links.example/rate", game.Run("click _rateButton", "click _btnRate"));
            // From the menu, the high score shows 600, the leaderboard gets the best score, 600,
            // and the achievement gets the total, 700.
            string shown = game.Run("click _menuButton", "wait 0.5", "show", "click _leaderboardButton", "click _btnLeaderboard", "click _btnAchievements");
            Assert.Contains("_highScoreText: 600\n", shown);
            Assert.Contains("Leaderboard: YOUR_BEST_SCORE_LEADERBOARD_ID 600\n", shown);
            Assert.Contains("Achievement: YOUR_BEGINNER_ACHIEVEMENT_ID 700\n", shown);
        }

        [Theory]
        [InlineData(500)]
        [InlineData(1000)]
        [InlineData(1001)]
        [InlineData(7000)]
        [InlineData(10001)]
        public void AchievementsAreReportedAboveTheirTotals(int total)
        {
            using var game = GameOver(total);
            string shown = game.Run("click _menuButton", "wait 0.5", "click _leaderboardButton", "click _btnAchievements");
            foreach (var (id, above) in Achievements)
            {
                // With no saved total, the total is the score: 500 reports nothing, 1000 only
                // BEGINNER, and 1001 also CRUSHER.
                Assert.Equal(total > above, shown.Contains($"Achievement: YOUR_{id}_ACHIEVEMENT_ID {total}\n"));
            }
        }

        [Fact]
        public void ASecondGameOverLoadsTheInterstitialAgainAndShowsIt()
        {
            using var game = GameOver(80);
            // A first game over, back to the menu, then a second game that is over at once; its
            // interstitial must show as a video again, not as a rewarded one.
            game.Run("wait 2.5", "click _menuButton", "wait 0.5", "click _simpleGameButton", "wait 0.1");
            string shown = game.Run("wait 2.5");
            Assert.Contains("Ad: shown video", shown);
            Assert.DoesNotContain("rewardedVideo", shown);
        }

        [Fact]
        public void NewGameAfterGameOverStartsOnAnEmptyFieldAndSavesTheBest()
        {
            using var game = GameOver(80);
            game.Run("click _newGameButton", "wait 1");
            // A new game starts on an empty grid with score 0, a default field config is saved,
            // and the best score of 80 is stored.
            Assert.Equal(Session.Rows(""), game.Grid());
            Assert.Equal(0, PlayTests.Controller.View.Model.CurrentScore);
            Assert.True(FieldConfig.Load(FieldConfig.FileName).IsDefaultConfig);
            Assert.Contains("\"CurrentBestScore\":80", game.Saved("global_config.json"));
            Assert.False(Session.Open("GameOver"));
        }

        [Fact]
        public void MenuAfterGameOverSavesTheBest()
        {
            using var game = GameOver(80);
            game.Run("click _menuButton", "wait 0.5");
            Assert.Contains("\"CurrentBestScore\":80", game.Saved("global_config.json"));
        }

        [Fact]
        public void RestartFromThePauseOpenedOnReturnFromTheBackgroundStartsANewGame()
        {
            using var game = PlayTests.Play("RG", "B", score: 10);
            // Returning from the background opens the pause; restarting from it and confirming
            // gives a fresh game, while the best stays 10.
            game.Run("wait 1.5", "pause", "click _btnRestart", "click _btnConfirm", "wait 1");
            Assert.Equal(Session.Rows(""), game.Grid());
            Assert.Equal(0, PlayTests.Controller.View.Model.CurrentScore);
            Assert.Equal(10, AppController.Instance.Model.CurrentBestScore);
        }

        [Fact]
        public void StayingAfterGameOverOffersBoostersThenPlaysOnBuying()
        {
            using var game = GameOver(80);
            // Staying closes the game-over pop-up and opens the booster shop; buying closes the
            // shop, and the play state exists again.
            game.Run("click _stayButton", "wait 0.5");
            Assert.False(Session.Open("GameOver"));
            Assert.True(Session.Open("BoostersShop"));
            game.Run("click BtnBuy", "wait 0.5");
            Assert.False(Session.Open("BoostersShop"));
            Assert.NotNull(Object.FindObjectOfType<GamePlayState>());
        }

        [Fact]
        public void PauseResumeRestartAndGoingToTheBackground()
        {
            using var game = PlayTests.Play("RG", "B", score: 10);
            // Pausing twice still leaves only one pause pop-up.
            game.Run("wait 1.5", "pause", "pause");
            Assert.Single(Engine.GameObjects, g => g.name.StartsWith("Popup - Pause("));
            Assert.True(AppController.Instance.Model.IsPaused);
            game.Run("click _btnResume", "wait 0.1");
            Assert.False(Session.Open("Pause"));
            Assert.False(AppController.Instance.Model.IsPaused);
            game.Run("click _pauseButton");
            // Opening the pause saves the best score.
            Assert.Contains("\"CurrentBestScore\":10", game.Saved("global_config.json"));
            game.Run("click _btnRestart", "click _btnConfirm", "wait 1");
            Assert.False(Session.Open("Pause"));
            Assert.Equal(Session.Rows(""), game.Grid());
            Assert.Contains("_scoreText: 0\n", game.Run("show"));
            Assert.True(FieldConfig.Load(FieldConfig.FileName).IsDefaultConfig);
            // From the pause, the menu button loads the Lobby scene.
            Assert.Contains("Load scene Lobby", game.Run("click _pauseButton", "click _btnMenu", "wait 0.1"));
        }
    }
}
