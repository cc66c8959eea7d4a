// The start and the lobby: splash, lobby texts, night mode, settings and the lobby's pop-ups.
using System.Linq;
using FourCrush.App;
using FourCrush.Scenes.Game;
using FourCrush.UI.Common.Components;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Game
{
    public class LobbyTests
    {
        [Fact]
        public void SplashGivesWayToTheLobbyAfterTwoSecondsWithDefaultSettings()
        {
            // Passing global as null writes no global_config.json, so default settings apply.
            // Passing splash as false skips the constructor's 2.5 s wait, so the test can time the
            // splash itself.
            using var game = new Session(global: null, splash: false);
            // After 1.9 s the lobby button is not there yet. The next 0.2 s brings the total to
            // 2.1 s, so the switch to the lobby falls between those two times.
            Assert.DoesNotContain("_simpleGameButton", game.Run("wait 1.9", "show"));
            Assert.Contains("button _simpleGameButton [pressable]", game.Run("wait 0.2", "show"));
            // With no saved settings, showing the next figure is on and the sound volume is 1.
            Assert.True(AppController.Instance.Model.IsShowingNextFigure);
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void LobbyShowsSavedCoinsBestScoreAndSimpleGameWithoutSavedGame()
        {
            // SoundVolume 0 overrides the volume of 1 that Session writes by default. No field is
            // passed, so there is no saved game and the continue button reads "Simple game".
            using var game = new Session("\"Coins\":42,\"CurrentBestScore\":77,\"SoundVolume\":0");
            string shown = game.Run("show");
            Assert.Contains("_coinsText: 42\n", shown);
            Assert.Contains("_highScoreText: 77\n", shown);
            Assert.Contains("_continueBtnText: Simple game\n", shown);
            Assert.Equal(0f, AudioListener.volume);
        }

        [Fact]
        public void NightModeSwitchIsSavedAndKept()
        {
            using (var game = new Session())
            {
                // Each click flips the mode and rewrites global_config.json, where 1 is night and
                // 0 is day.
                game.Run("click _nightButton");
                Assert.Contains("\"CurrentMode\":1", game.Saved("global_config.json"));
                Assert.False(DayObjectShown());
                game.Run("click _nightButton");
                Assert.Contains("\"CurrentMode\":0", game.Saved("global_config.json"));
                Assert.True(DayObjectShown());
            }
            // The fresh Session writes CurrentMode 1 into its own temp folder, so this checks that
            // a saved night mode is applied at start.
            using (new Session("\"CurrentMode\":1"))
            {
                Assert.Equal(Mode.Night, AppController.Instance.Model.CurrentMode);
                Assert.False(DayObjectShown());
            }
        }

        /// <summary>
        /// True when any active object carries a NightModeObjectEnabler; these tests treat such
        /// objects as shown only in day mode.
        /// </summary>
        private static bool DayObjectShown() => Engine.GameObjects.Any(g => g.GetComponent<NightModeObjectEnabler>() != null && g.activeSelf);

        [Fact]
        public void SettingsAreSavedAndShownInTheGame()
        {
            using var game = new Session();
            // Session's default config gives On, On and Right before any change.
            string shown = game.Run("click _settingsButton", "show");
            Assert.Contains("_txtSound: On\n", shown);
            Assert.Contains("_txtNextFigure: On\n", shown);
            Assert.Contains("_txtLeftHand: Right\n", shown);
            // Each click flips one setting, and all three are saved at once.
            shown = game.Run("click _btnSound", "click _btnNextFigure", "click _btnLeftHand", "show");
            Assert.Contains("_txtSound: Off\n", shown);
            Assert.Contains("_txtNextFigure: Off\n", shown);
            Assert.Contains("_txtLeftHand: Left\n", shown);
            string saved = game.Saved("global_config.json");
            Assert.Contains("\"IsShowingNextFigure\":false", saved);
            Assert.Contains("\"SoundVolume\":0.0", saved);
            Assert.Contains("\"IsLeft\":true", saved);
            Assert.Equal(0f, AudioListener.volume);
            // Closes settings and starts a new game; the 0.5 s wait lets the field appear before
            // it is shown.
            shown = game.Run("click _btnClose", "click _simpleGameButton", "wait 0.5", "show");
            Assert.Contains("current:", shown);
            // With the next figure off, the printout has no "next:" section; with the sound off,
            // no "Sound:" lines are printed.
            Assert.DoesNotContain("next:", shown);
            Assert.DoesNotContain("Sound:", shown);
            var field = Object.FindObjectOfType<FieldComponent>();
            // Left-hand mode moves the next shape's pivot to (1, 0) and the booster's pivot to (0,
            // 0).
            Assert.Equal(new Vector2(1, 0), field.NextShapeRect.pivot);
            Assert.Equal(new Vector2(0, 0), field.BoosterRect.pivot);
        }

        [Fact]
        public void RateMoreGamesAndLeaderboardPopUps()
        {
            using var game = new Session();
            // The first click opens the rate pop-up and its button opens the link; 0.1 s later the
            // RateUs pop-up is closed.
            Assert.Contains("OpenURL: http://links.example/rate", game.Run("click _rateUsButton", "click _btnRate", "wait 0.1"));
            Assert.False(Session.Open("RateUs"));
            Assert.Contains("OpenURL: http://links.example/more-games", game.Run("click _moreGamesButton", "click _btnMoreGames"));
            // The leaderboard pop-up's two buttons print a leaderboard call and an achievement
            // call.
            string shown = game.Run("click _leaderboardButton", "click _btnLeaderboard", "click _btnAchievements");
            Assert.Contains("Leaderboard: ", shown);
            Assert.Contains("Achievement", shown);
        }
    }
}
