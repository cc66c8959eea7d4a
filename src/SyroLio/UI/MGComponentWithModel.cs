/*
 * Keeps at most one model observed: the setter detaches from the old model before attaching to the
 * new one, and destruction detaches too, so the component gets no updates after it is destroyed.
 */
using SyroLio.Core;

namespace SyroLio.UI
{
    /// <summary>
    /// Observes Model: OnModelChanged runs on each SetChanged, not when Model is assigned.
    /// </summary>
    public class MGComponentWithModel<T> : MGComponent, IObserver where T : Observable
    {
        private T _model;

        public T Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                    _model.RemoveObserver(this);
                _model = value;
                // value must be non-null, since AddObserver is called on it without a check.
                _model.AddObserver(this);
            }
        }

        public void OnObjectChanged(Observable observable)
        {
            // Hands on the stored model rather than the observable argument.
            OnModelChanged(_model);
        }

        protected virtual void OnModelChanged(T model)
        {
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (_model != null)
                _model.RemoveObserver(this);
        }
    }
}
