/*
 * Members an implementer supplies to show, hide and query a blocking overlay.
 */
namespace SyroLio.UI
{
    public interface BlockerHandler
    {
        void HandleShowBlocker(bool withLoadingMessage);
        void HandleHideBlocker();
        bool GetIsShowedBlocker();
    }
}
