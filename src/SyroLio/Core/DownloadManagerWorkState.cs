/*
 * A state command whose start step is empty, adding no behaviour beyond StateCommand.
 */
namespace SyroLio.Core
{
    public sealed class DownloadManagerWorkState : StateCommand
    {
        public DownloadManagerWorkState()
        {
        }
        
        protected override void OnStart(object[] args)
        {
        }
    }
}
