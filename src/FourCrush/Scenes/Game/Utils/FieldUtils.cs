/*
 * Grid geometry helpers for the game field and shapes. They check bounds, turn a screen-space
 * shape position into a cell index, convert shape cells between a flat row-major array and a
 * square 2D array, and rotate a shape by a quarter turn. RotateShape builds on the two array
 * conversions.
 */
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.States;
using UnityEngine;

namespace FourCrush.Scenes.Game.Utils
{
    public class FieldUtils
    {
        public static bool ExistsPivot(Vector2Int pivot, int fieldHeight, int fieldWidth)
        {
            // x is checked against the width and y against the height; both ranges run from 0
            // inclusive to the size exclusive.
            if (pivot.x < 0 || pivot.x >= fieldWidth)
            {
                return false;
            }

            if (pivot.y < 0 || pivot.y >= fieldHeight)
            {
                return false;
            }

            return true;
        }

        public static Vector2Int CalculateIndexOfHoverCell(Vector2 position, float fieldHeight, float fieldWidth,
            float canvasScale)
        {
            // The result's x is the row derived from position.y, and its y is the column derived
            // from position.x.
            int j = CalculateIndexOfCellByPosition(fieldWidth, position.x, GameSettings.FIELD_WIDTH, canvasScale);
            int i = CalculateIndexOfCellByPosition(fieldHeight, position.y, GameSettings.FIELD_HEIGHT, canvasScale);
            return new Vector2Int(i, j);
        }

        public static int CalculateIndexOfCellByPosition(float axisWidth, float position, int amountCell,
            float canvasScale)
        {
            // Rounds to the nearest cell boundary: with an axis of 800, 8 cells and scale 1 the
            // cell size is 100, so position 149 gives 1 and position 151 gives 2.
            float cellSize = axisWidth / amountCell * canvasScale;
            return Mathf.RoundToInt(position / cellSize);
        }

        public static Vector2 GetRectPositionFromRect(RectTransform target, RectTransform fromTarget,
            float canvasScaleFactor)
        {
            // x is target's left edge minus fromTarget's left edge in screen pixels, where each
            // left edge is the screen position minus the scaled width times pivot.x.
            float x = (Camera.main.WorldToScreenPoint(target.transform.position).x -
                       target.rect.width * canvasScaleFactor * target.pivot.x) -
                      (Camera.main.WorldToScreenPoint(fromTarget.transform.position).x -
                       fromTarget.rect.width * canvasScaleFactor * fromTarget.pivot.x);

            // y grows downward. It is fromTarget's screen y plus its scaled height times pivot.y,
            // minus target's top edge (screen y plus scaled height times 1 - pivot.y).
            float y = (Camera.main.WorldToScreenPoint(fromTarget.transform.position).y +
                       fromTarget.rect.height * canvasScaleFactor * fromTarget.pivot.y) -
                      (Camera.main.WorldToScreenPoint(target.transform.position).y +
                       (target.rect.height * canvasScaleFactor - target.rect.height * canvasScaleFactor * target.pivot.y));

            return new Vector2(x, y);
        }

        public static CellData[,] ConvertSingleArrayToDouble(CellData[] cells, int size)
        {
            CellData[,] result = new CellData[size, size];
            var index = 0;

            // Row-major: element [i, j] comes from cells[i * size + j], so with size 4, cells[6]
            // goes to [1, 2]. cells needs at least size * size entries.
            for (var i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    result[i, j] = cells[index];
                    index++;
                }
            }

            return result;
        }

        public static CellData[] ConvertDoubleArrayToSingle(CellData[,] cells, int size)
        {
            var result = new CellData[size * size];
            var index = 0;

            for (var i = 0; i < size; i++)
            {
                for (var j = 0; j < size; j++)
                {
                    result[index] = cells[i, j];
                    index++;
                }
            }

            return result;
        }

        public static ShapeCellConfig RotateShape(ShapeCellConfig shapeCellConfig)
        {
            CellData[,] doubleDimensionCells = ConvertSingleArrayToDouble(shapeCellConfig.Cells, GameSettings.SHAPE_HEIGHT);
            CellData[,] newCellDoubleDimension = new CellData[GameSettings.SHAPE_HEIGHT, GameSettings.SHAPE_WIDTH];

            for (int i = 0; i < GameSettings.SHAPE_HEIGHT; i++)
            {
                for (int j = 0; j < GameSettings.SHAPE_WIDTH; j++)
                {
                    // Each cell moves from [i, j] to [SHAPE_HEIGHT - 1 - j, i], so the top row
                    // becomes the left column with its rightmost cell on top. In a 4x4 grid, [0,
                    // 3] goes to [0, 0] and [0, 0] goes to [3, 0].
                    int xNewPos = (GameSettings.SHAPE_HEIGHT - 1) - j;
                    int yNewPos = i;
                    newCellDoubleDimension[xNewPos, yNewPos] = doubleDimensionCells[i, j];
                }
            }

            var offsetX = shapeCellConfig.Offset.x;
            var offsetY = shapeCellConfig.Offset.y;

            // Offset (x, y) turns into (-y, x) along with the cells, so (2, 1) becomes (-1, 2).
            // The new offset and cells are written into the passed config, which is then returned.
            shapeCellConfig.Offset.x = -offsetY;
            shapeCellConfig.Offset.y = offsetX;
            shapeCellConfig.Cells = ConvertDoubleArrayToSingle(newCellDoubleDimension, GameSettings.SHAPE_HEIGHT);
            return shapeCellConfig;
        }
    }
}
