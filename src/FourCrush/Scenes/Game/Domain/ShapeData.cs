/*
 * Wraps a two-dimensional CellData grid that is set only through the constructor.
 */
using SyroLio.Configs;


namespace FourCrush.Scenes.Game.Domain
{
    public class ShapeData
    {
        public ShapeData(CellData[,] cells)
        {
            Cells = cells;
        }

        public CellData[,] Cells { get; private set; }
    }
}
