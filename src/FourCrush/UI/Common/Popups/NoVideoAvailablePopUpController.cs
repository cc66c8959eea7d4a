/*
 * Self-dismissing notice: OnStart schedules an update with 3f, and the scheduled callback calls
 * Close, so the popup closes at the first scheduled update.
 */
using FourCrush.UI.Common.Popups;
using SyroLio.UI;

namespace FourCrush.UI.Common.Popups
{
    public class NoVideoAvailablePopUpController : UIPopUpController
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            ScheduleUpdate(3f, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Close();
        }
    }
}
