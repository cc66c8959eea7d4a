// The field's rules called directly: where a shape fits, turning a shape, the bombs' areas at the edges.
using System.Collections.Generic;
using System.Linq;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.States;
using FourCrush.Scenes.Game.Utils;
using UnityEngine;
using Xunit;

namespace FourCrush.Tests.Game
{
    public class RuleTests
    {
        // The field's cells from Session.Rows marks (jars or empty); a bomb's own cell is emptied before its area is taken.
        private static Dictionary<Vector2Int, CellComponent> Map(string rows)
        {
            // This clears objects left by earlier tests before the 121 cells are built.
            Engine.Reset();
            string grid = Session.Rows(rows).Replace("\n", "");
            var map = new Dictionary<Vector2Int, CellComponent>();
            for (int k = 0; k < 121; k++)
            {
                var cell = new GameObject("cell").AddComponent<CellComponent>();
                // IndexOf gives −1 for '.', so the colour is 0 and the cell is EMPTY; R to Y give
                // 1 to 4.
                int colour = "RGBY".IndexOf(grid[k]) + 1;
                cell.Initialize(new CellData { CellType = colour > 0 ? CellType.ELEMENT : CellType.EMPTY, ElementType = (ElementType)colour }, null);
                // The key is (row, column); for example, k = 60 gives (5, 5).
                map[new Vector2Int(k / 11, k % 11)] = cell;
            }
            return map;
        }

        /// <summary>
        /// The result is a 4×4 shape read row by row, padded with empty cells to 16.
        /// </summary>
        private static CellData[] Shape(string cells) =>
            cells.PadRight(16, '.').Select(c => new CellData { CellType = c == '.' ? CellType.EMPTY : CellType.ELEMENT, ElementType = (ElementType)("RGBY".IndexOf(c) + 1) }).ToArray();

        [Theory]
        [InlineData("R", 10, 10, true)] // the last cell
        [InlineData("R", 5, 5, false)] // a taken cell
        [InlineData("RR", 0, 10, false)] // past the right edge
        [InlineData("R...R", 10, 0, false)] // past the bottom
        [InlineData("R", -1, 0, false)] // above the top
        [InlineData("...............R", -3, -3, true)] // empty shape cells may lie off the field
        [InlineData("...............R", 8, 7, false)]
        public void ShapeFitsOnlyOnFreeCellsInsideTheField(string shape, int row, int column, bool fits)
        {
            // The field's only jar is G at (5, 5). The last case places the shape's one filled
            // cell (3, 3) at (11, 10), below the field.
            Assert.Equal(fits, FieldAnalyzer.CanPasteShape(Map("/////.....G"), Shape(shape), new Vector2Int(row, column)));
        }

        [Fact]
        public void RotatingTurnsTheShapeAQuarterAndFourTimesBack()
        {
            // RG..B puts R at (0, 0), G at (0, 1) and B at (1, 0).
            var shape = new ShapeCellConfig(Shape("RG..B"), GameSettings.DEFAULT_OFFSET, 1);
            string Marks() => string.Concat(shape.Cells.Select(c => c.CellType == CellType.EMPTY ? '.' : ".RGBY"[(int)c.ElementType]));
            FieldUtils.RotateShape(shape);
            // After one turn, G is at (2, 0), R at (3, 0) and B at (3, 1).
            Assert.Equal("........G...RB..", Marks());
            Assert.Equal(new Vector2(-16, -18), shape.Offset);
            for (int i = 0; i < 3; i++)
            {
                FieldUtils.RotateShape(shape);
            }
            Assert.Equal("RG..B...........", Marks());
            // Four turns restore both the cells and the offset.
            Assert.Equal(GameSettings.DEFAULT_OFFSET, shape.Offset);
        }

        [Fact]
        public void DrawnShapesKeepTheirColoursAndLeaveTheTemplatesRed()
        {
            var templates = Enumerable.Range(1, 4).Select(c => new ShapeCellConfig(Shape("RRRRRRRRRRRRRRRR"), GameSettings.DEFAULT_OFFSET, (byte)c)).ToList();
            var field = new FieldController(null, null);
            field.Initialize(templates);
            // The test checks that later draws do not recolour a shape already drawn, and that the
            // red templates stay as they are.
            var first = field.GenerateShapeData();
            var colours = first.Cells.Select(c => c.ElementType).ToArray();
            for (int i = 0; i < 20; i++)
            {
                field.GenerateShapeData();
            }
            Assert.Equal(colours, first.Cells.Select(c => c.ElementType));
            Assert.All(templates.SelectMany(t => t.Cells), c => Assert.Equal(ElementType.RED, c.ElementType));
        }

        [Theory]
        [InlineData("square", 0, 0, 8)] // a 5x5 square cut by two edges, less the bomb's own cell
        [InlineData("square", 10, 5, 14)]
        [InlineData("square", 5, 5, 24)]
        [InlineData("row", 10, 0, 10)]
        [InlineData("column", 0, 10, 10)]
        [InlineData("cross", 0, 0, 20)]
        public void BombAreasStayInsideTheField(string area, int row, int column, int count)
        {
            var map = Map(string.Join("/", Enumerable.Repeat(new string('R', 11), 11)));
            var at = new Vector2Int(row, column);
            // Emptying the bomb's own cell keeps it out of the count, since the field is otherwise
            // all jars.
            map[at].Clean();
            // The square is given its top-left corner, at − (2, 2). For example, (0, 0) clips to
            // rows and columns 0–2: 9 − 1 = 8. (10, 5) clips to rows 8–10 and columns 3–7: 15 − 1
            // = 14.
            var cells = area == "square" ? FieldAnalyzer.CalculateUsedCellsInArea(map, at - new Vector2Int(2, 2), GameSettings.BOOSTER_BOMB_RADIUS)
                : area == "row" ? FieldAnalyzer.CalculateHorizontalCells(map, at)
                : area == "column" ? FieldAnalyzer.CalculateVerticalCells(map, at)
                : FieldAnalyzer.CalculateCrossCells(map, at);
            // Distinct non-empty cells equal the total count, so no cell is listed twice and no
            // empty cell is listed; the cross's centre at (0, 0) is in neither its row nor its
            // column: 10 + 10 = 20.
            Assert.Equal(count, cells.Distinct().Count(cell => cell.Data.CellType != CellType.EMPTY));
            Assert.Equal(count, cells.Count);
        }
    }
}
