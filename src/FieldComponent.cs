/*
 * Holds the scene references for the play field: the draggable current shape, the next-shape
 * preview, the field and booster rects and the flat array of cell slots. InitializeCells walks the
 * CellData grid row by row and fills the matching slot, so _cells must be laid out row-major with
 * at least FIELD_HEIGHT × FIELD_WIDTH entries.
 */
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Pool;
using SyroLio.Extentions;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.Utils;

public class FieldComponent : MonoBehaviour
{
    [SerializeField] private DraggableShapeComponent _currentShapeComponent;
    [SerializeField] private ShapeComponent _nextShapeComponent;
    [SerializeField] private RectTransform _fieldRect;
    [SerializeField] private CellComponent[] _cells;
    [SerializeField] private RectTransform _nextShapeRect;
    [SerializeField] private RectTransform _boosterRect;

    public DraggableShapeComponent CurrentShapeComponent => _currentShapeComponent;

    public ShapeComponent NextShapeComponent => _nextShapeComponent;

    public RectTransform FieldRect => _fieldRect;

    public CellComponent[] Cells => _cells;

    public RectTransform NextShapeRect => _nextShapeRect;

    public RectTransform BoosterRect => _boosterRect;

    public void InitializeCells(CellData[,] cells, PoolManager pool)
    {
        // Flat index equal to i × FIELD_WIDTH + j. For example, if FIELD_WIDTH were 4, row 1
        // column 2 would use _cells[6].
        int count = 0;
        for (int i = 0; i < GameSettings.FIELD_HEIGHT; i++)
        {
            for (int j = 0; j < GameSettings.FIELD_WIDTH; j++)
            {
                CellData data = cells[i, j];
                // The new element is spawned under the slot's transform before the old one is
                // released. Initialize then replaces the reference, so the slot never keeps both
                // elements.
                PoolElement element = pool.Spawn<PoolElement>(data.CellType, data.ElementType, _cells[count].transform);
                _cells[count].DespawnJar();
                _cells[count].Initialize(data, element);
                count++;
            }
        }
    }
}
