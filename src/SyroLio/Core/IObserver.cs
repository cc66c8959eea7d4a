/*
 * Callback that an Observable invokes on each observer when it changes.
 */
namespace SyroLio.Core
{
    public interface IObserver
    {
        void OnObjectChanged(Observable observable);
    }
}
