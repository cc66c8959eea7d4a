namespace SyroLio.UI
{
    public interface BlockerHandler
    {
        void HandleShowBlocker(bool withLoadingMessage = false);
        void HandleHideBlocker();
        bool GetIsShowedBlocker();
    }
}
