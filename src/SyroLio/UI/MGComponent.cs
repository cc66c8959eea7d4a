/*
 * Turns Unity's Start and OnDestroy messages into overridable OnStart and OnReleaseResources hooks
 * for subclasses.
 */
using SyroLio.Core;

namespace SyroLio.UI
{
    public class MGComponent : MGMonoBehaviour
    {
        private void Start()
        {
            OnStart();
        }

        private void OnDestroy()
        {
            OnReleaseResources();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }
    }
}
