// Playing: a new or saved game, dragging shapes, crushing groups, the field's bombs.
using System.Linq;
using System.Text.RegularExpressions;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.States;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Game
{
    public class PlayTests
    {
        /// <summary>
        /// Looked up on every access, so after a new Session it finds that session's live scene
        /// controller.
        /// </summary>
        public static GameSceneController Controller => Object.FindObjectOfType<GameSceneController>();

        // Starts the saved game from the lobby.
        public static Session Play(string field, string current, string next = "B", int score = 0, string global = "")
        {
            // A saved field exists, so the lobby button continues that game; the 0.1 s wait lets
            // the field load before the caller drags.
            var game = new Session(global, Session.Field(field, current, next, score));
            game.Run("click _simpleGameButton", "wait 0.1");
            return game;
        }

        [Fact]
        public void NewGameStartsOnAnEmptyFieldWithTwoShapes()
        {
            using var game = new Session();
            // No field file is written, so this starts a new game, and Rows("") is 11 rows of 11
            // dots.
            game.Run("click _simpleGameButton", "wait 0.1");
            Assert.Equal(Session.Rows(""), game.Grid());
            Assert.Matches("[RGBY]", game.Grid("current"));
            Assert.Matches("[RGBY]", game.Grid("next"));
        }

        [Fact]
        public void DraggedShapeIsPlacedAndSaved()
        {
            using var game = Play("", "RG", "Y");
            // Cell index = row × 11 + column, and the shape's top-left cell lands on the target:
            // 60 is (5, 5), so R goes to 60 and G to 61.
            string printed = game.Run("drag _currentShapeComponent _cells[60]", "wait 0.1");
            Assert.Contains("Sound: Figure", printed);
            Assert.Equal(Session.Rows("/////.....RG"), game.Grid());
            // The next shape Y moves up to become the current one.
            Assert.Equal("Y...", game.Grid("current").Split('\n')[0]);
            var saved = FieldConfig.Load(FieldConfig.FileName);
            Assert.False(saved.IsDefaultConfig);
            // The move is saved at once; Cells[61] holds the G dropped there.
            Assert.Equal(ElementType.GREEN, saved.Cells[61].ElementType);
            // The Y mark corresponds to ElementType.GREY, so the new current shape is the former
            // next shape.
            Assert.Equal(ElementType.GREY, saved.СurrentShape.Cells[0].ElementType);
        }

        [Fact]
        public void FourTouchingJarsOfOneColourAreCrushedForScore()
        {
            // Dropping R at cell 3 completes RRRR in row 0; the G below stays. The 1.5 s wait lets
            // the crush finish and be saved.
            using var game = Play("RRR/G", "R");
            string printed = game.Run("drag _currentShapeComponent _cells[3]", "wait 1.5", "show");
            Assert.Equal(Session.Rows("/G"), game.Grid());
            // One point per crushed jar, and ": +4" is the gain that pops up.
            Assert.Contains("_scoreText: 4\n", printed);
            Assert.Contains(": +4\n", printed);
            Assert.Equal(4, FieldConfig.Load(FieldConfig.FileName).Score);
        }

        [Theory]
        [InlineData("RR/R", "R", 22, "", 4)] // an L of four
        [InlineData("RRRR", "R", 4, "", 5)] // five
        [InlineData("RR/..R", "R", 14, "RR/..RR", 0)] // touching only by a corner
        [InlineData("........RRR", "R", 11, "........RRR/R", 0)] // the row's end does not touch the next row
        [InlineData("RRG/.GG", "G", 3, "RR", 4)] // the other colour stays
        [InlineData("RRR/....G/....G/....G", "RG", 3, "", 8)] // two groups at once
        public void GroupsOfFourOrMoreAreCrushed(string field, string shape, int cell, string left, int score)
        {
            using var game = Play(field, shape);
            game.Run($"drag _currentShapeComponent _cells[{cell}]", "wait 0.1");
            Assert.Equal(Session.Rows(left), game.Grid());
            Assert.Equal(score, Controller.View.Model.CurrentScore);
        }

        [Theory]
        [InlineData(59)] // on a taken cell
        [InlineData(10)] // past the right edge
        [InlineData(119)] // past the bottom
        public void DropOnTakenCellsOrOffTheFieldChangesNothing(int cell)
        {
            // The shape is R at (0, 0), (0, 1) and (1, 0). G sits at cell 60, which is (5, 5).
            using var game = Play("/////.....G", "RR..R", "Y");
            string printed = game.Run($"drag _currentShapeComponent _cells[{cell}]", "wait 0.1");
            Assert.Equal(Session.Rows("/////.....G"), game.Grid());
            Assert.Equal("RR..\nR...\n....\n....", game.Grid("current"));
            Assert.DoesNotContain("Sound: Figure", printed);
            // The save file still matches byte for byte what Session wrote, so a failed drop saves
            // nothing.
            Assert.Equal(Session.Field("/////.....G", "RR..R", "Y"), game.Saved(FieldConfig.FileName));
        }

        [Fact]
        public void SavedGameContinues()
        {
            using var game = new Session(field: Session.Field("Y/.B", "GG", "R", 25));
            // A saved game exists, so the button does not offer "Simple game".
            Assert.DoesNotContain("Simple game", game.Run("show"));
            string printed = game.Run("click _simpleGameButton", "wait 1.5", "show");
            Assert.Contains("_scoreText: 25\n", printed);
            Assert.Equal(Session.Rows("Y/.B"), game.Grid());
            Assert.Equal("GG..", game.Grid("current").Split('\n')[0]);
            Assert.Equal("R...", game.Grid("next").Split('\n')[0]);
        }

        [Fact]
        public void EveryTenthMoveTurnsAJarIntoABomb()
        {
            using var game = Play("", "R", "G");
            // With the count starting at 8, the first drop leaves a plain jar and the second drop,
            // the tenth move, turns one of the two jars into a bomb.
            Controller.FieldController.Model.StepCount = 8;
            game.Run("drag _currentShapeComponent _cells[0]", "wait 0.1");
            Assert.Equal(Session.Rows("R"), game.Grid());
            game.Run("drag _currentShapeComponent _cells[120]", "wait 0.1");
            string field = game.Grid().Replace("\n", "");
            Assert.Single(field, c => "*+|-".Contains(c));
            // Cells 0 and 120, the two corners, stay filled and all 119 others stay empty, so the
            // bomb replaced a jar rather than adding one.
            Assert.True(field[0] != '.' && field[120] != '.' && field.Count(c => c == '.') == 119);
        }

        // A red bomb at (5,5) crushed with three red jars; yellow jars at (0,0), (3,5), (5,9), (7,7) and (9,5).
        [Theory]
        [InlineData('*', "Y/////.........Y////.....Y", 6)] // the 5x5 square around it
        [InlineData('+', "Y///////.......Y", 7)] // its row and column
        [InlineData('|', "Y/////.........Y//.......Y", 6)] // its column
        [InlineData('-', "Y///.....Y////.......Y//.....Y", 5)] // its row
        public void FieldBombsClearTheirArea(char bomb, string left, int score)
        {
            // The field puts Y at (0, 0), (3, 5), (5, 9), (7, 7) and (9, 5), R at (5, 3) and (5,
            // 4), and the bomb at (5, 5).
            using var game = Play($"Y///.....Y//...RR{bomb}...Y//.......Y//.....Y", "R");
            // Dropping R at 61, which is (5, 6), makes four red with the bomb, worth 4 points, and
            // each yellow jar in the bomb's area adds one. The square takes (3, 5) and (7, 7) for
            // 6.
            game.Run("drag _currentShapeComponent _cells[61]", "wait 0.1");
            Assert.Equal(Session.Rows(left), game.Grid());
            Assert.Equal(score, Controller.View.Model.CurrentScore);
            if (bomb == '+')
            {
                // Dispose asserts that no "Exception" reached the log, so the full minute would
                // catch any late firing.
                game.Run("wait 60"); // a crushed cross bomb's timer stops with it: nothing fires later
            }
        }

        [Fact]
        public void CrossBombTurnsIntoAJarAfterItsTimer()
        {
            using var game = Play("/////.....+", "G");
            // After 10 s the timer reads 49.
            Assert.Contains("/_timerText: 49\n", game.Run("wait 10", "show"));
            // At 58.4 s the bomb is still there; one more second turns it into a red jar, so the
            // timer ends between 58.4 s and 59.4 s.
            game.Run("wait 48.4");
            Assert.Equal(Session.Rows("/////.....+"), game.Grid());
            game.Run("wait 1");
            Assert.Equal(Session.Rows("/////.....R"), game.Grid());
        }

        [Fact]
        public void CrossBombCrushedJustBeforeItsTimerEndsNoLongerAnswersIt()
        {
            using var game = Play("/////...RR+", "R");
            // The crush at 58 s comes just before the timer ends; the 3 s wait runs past that end.
            Assert.DoesNotContain("Exception", game.Run("wait 58", "drag _currentShapeComponent _cells[61]", "wait 3"));
            Assert.Equal(Session.Rows(""), game.Grid());
        }

        [Fact]
        public void EachBoughtBombIsArmedInTurnAndACancelKeepsTheStock()
        {
            // The field has eight full red rows, 88 jars. Prices are bomb 5, rotate 3 and delete
            // 2, so two bombs (10), then a bomb and a delete (7), then one more bomb (5) spend
            // exactly 22.
            using var game = Play(string.Join("/", Enumerable.Repeat(new string('R', 11), 8)), "RG", "BB", global: "\"Coins\":22");
            game.Run("click _bestScoreButton", "wait 0.5", "click Boost5x5/_btnPlus", "click Boost5x5/_btnPlus", "click BtnBuy", "wait 0.5");
            foreach (var (cell, jars, left) in new[] { (24, 63, "1"), (30, 48, "+") })
            {
                // The bomb sits at shape cell (2, 2). Dropping at 24, which is (2, 2), puts the
                // bomb at (4, 4), and its 5×5 area takes 25 jars: 88 − 25 = 63. Dropping at 30
                // puts it at (4, 10), where the edge cuts the area to 15 jars: 63 − 15 = 48.
                string shown = game.Run("click _bombBoosterButton", "wait 0.1", $"drag _currentShapeComponent _cells[{cell}]", "wait 0.5", "show");
                Assert.Equal(jars, game.Grid().Count(c => c == 'R'));
                Assert.Contains($"_bombBoosterText: {left}\n", shown);
            }
            // With no bombs in stock the button opens the shop instead.
            game.Run("click _bombBoosterButton", "wait 0.5");
            Assert.True(Session.Open("BoostersShop"));
            // The second click on the armed bomb cancels it, so the bought bomb stays in stock.
            game.Run("click Boost5x5/_btnPlus", "click BoostDelete/_btnPlus", "click BtnBuy", "wait 0.5", "click _bombBoosterButton", "wait 0.1", "click _bombBoosterButton", "wait 0.1");
            game.Run("click _bestScoreButton", "wait 0.5", "click Boost5x5/_btnPlus", "click BtnBuy", "wait 0.5", "click _deleteBoosterButton", "wait 0.5");
            // One kept bomb plus one bought makes 2.
            Assert.Contains("_bombBoosterText: 2\n", game.Run("show"));
        }

        [Fact]
        public void PowerUpsFromTheShopWhenNoneInStockThenBombRotateAndRemove()
        {
            // The 10 coins buy exactly one of each booster.
            using var game = Play("//.RRRR/..G.Y/...B/....BB", "RG", "BB", global: "\"Coins\":10");
            game.Run("click _bombBoosterButton", "wait 0.5");
            Assert.True(Session.Open("BoostersShop"));
            string shown = game.Run("click Boost5x5/_btnPlus", "click BoostRotate/_btnPlus", "click BoostDelete/_btnPlus", "click BtnBuy", "wait 0.5", "show");
            Assert.Contains("_bombBoosterText: 1\n", shown);
            Assert.Contains("_coinsText: 0\n", shown);
            game.Run("click _bombBoosterButton", "wait 0.1");
            Assert.Equal("....\n....\n..@.\n....", game.Grid("current"));
            // The bomb lands at (4, 4). Its area, rows and columns 2–6, clears 8 cells for 8
            // points, leaving only R at (2, 1).
            game.Run("drag _currentShapeComponent _cells[24]", "wait 0.1");
            Assert.Equal(Session.Rows("//.R"), game.Grid());
            Assert.Equal(8, Controller.View.Model.CurrentScore);
            game.Run("click _rotateBoosterButton", "wait 0.1");
            // After the bomb, the current shape is RG again; a rotation puts G above R in the
            // first column.
            Assert.Equal("....\n....\nG...\nR...", game.Grid("current"));
            game.Run("drag _currentShapeComponent _cells[0]", "wait 0.1");
            Assert.Equal(Session.Rows("//GR/R"), game.Grid());
            // the hidden rotate indicator's arrows stand still
            var arrows = Engine.GameObjects.Last(g => g.name == "arrowsImage").transform;
            // The rotation is reset before the wait, so any turning over 4 s would show.
            arrows.rotation = Quaternion.identity;
            game.Run("wait 4");
            Assert.Equal(0, arrows.rotation.eulerAngles.z);
            string next = game.Grid("next");
            shown = game.Run("click _deleteBoosterButton", "wait 0.1", "show");
            // Only the layout is compared: every colour mark is replaced by x, so the current
            // shape must fill the same cells as the former next shape.
            Assert.Equal(Regex.Replace(next, "[RGBY]", "x"), Regex.Replace(game.Grid("current"), "[RGBY]", "x"));
            Assert.Contains("_bombBoosterText: +\n", shown);
            Assert.Contains("_rotateBoosterText: +\n", shown);
            Assert.Contains("_deleteBoosterText: +\n", shown);
        }
    }
}
