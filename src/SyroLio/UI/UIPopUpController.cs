/*
 * Base class for pop-ups. Canvases in its hierarchy render to the manager's pop-up camera when
 * enabled, and UIManager sets their sorting order right after creation. The optional close button
 * or Close() removes the pop-up through UIManager and then raises Closed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI
{
    public abstract class UIPopUpController : UIController
    {
        private Canvas[] _popUpCanvases;

        [SerializeField]
        private Button _btnClose;

        /// <summary>
        /// Adds the value to each canvas's current order instead of replacing it, and moves the
        /// canvas nearer the camera as the order grows. Example: order 0 with value 20 becomes 20,
        /// with planeDistance 100 - 20 = 80 at the default StartingSortingOrder.
        /// </summary>
        internal int SortingOrder
        {
            set
            {
                foreach (var canvas in PopUpCanvases)
                {
                    canvas.sortingOrder += value;
                    canvas.planeDistance = UIManager.StartingSortingOrder - canvas.sortingOrder;
                }
            }
        }

        /// <summary>
        /// Collected once on first use, so canvases added to the hierarchy later are not included.
        /// </summary>
        private Canvas[] PopUpCanvases
        {
            get
            {
                if (_popUpCanvases == null)
                {
                    _popUpCanvases = GetComponentsInChildren<Canvas>();
                }
                return _popUpCanvases;
            }
        }

        private void OnEnable()
        {
            foreach (var canvas in PopUpCanvases)
            {
                canvas.worldCamera = UIManager.Instance.PopUpCamera;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (null != _btnClose)
            {
                _btnClose.onClick.AddListener(Close);
            }
        }

        public virtual void Initialize(params object[] args)
        {
        }

        #region ClosedEventHandler

        public delegate void ClosedEventDelegate(UIPopUpController popUpController);

        private ClosedEventDelegate _closed = null;

        public event ClosedEventDelegate Closed
        {
            add { _closed += value; }
            remove { _closed -= value; }
        }

        #endregion

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (null != _btnClose)
            {
                _btnClose.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Closed fires after ClosePopUp, which only queues destruction, so handlers still get a
        /// usable object during this frame.
        /// </summary>
        protected virtual void Close()
        {
            BeforePopUpClose();
            UIManager.ClosePopUp(this);

            if (_closed != null)
                _closed.Invoke(this);
        }

        /// <summary>
        /// Returns an empty string unless a subclass overrides it.
        /// </summary>
        public virtual object Result
        {
            get { return string.Empty; }
        }

        protected virtual void BeforePopUpClose()
        {
        }
    }
}
