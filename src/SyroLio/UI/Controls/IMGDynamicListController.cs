/*
 * Supplies an MGDynamicList with its row count and the row component for each index.
 */
using SyroLio.Core;

namespace SyroLio.UI.Controls
{
    public interface IMGDynamicListController
    {
        int GetListRowCount();
        MGMonoBehaviour GetListRow(MGDynamicList list, int index);
    }
}
