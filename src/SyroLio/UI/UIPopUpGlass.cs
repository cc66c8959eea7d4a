/*
 * Acts as a backdrop component. A click on its background button is forwarded to OnClick along
 * with the glass itself, and SetInvisible makes the backdrop image fully transparent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.UI
{
    public sealed class UIPopUpGlass : MGComponent
    {
        [SerializeField]
        private Image _imgBackground;
        [SerializeField]
        private Button _btnBacground;

        /// <summary>
        /// Receives the glass that was clicked.
        /// </summary>
        public Action<UIPopUpGlass> OnClick;

        protected override void OnStart()
        {
            base.OnStart();
            _btnBacground.onClick.AddListener(OnClickGlass);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _btnBacground.onClick.RemoveListener(OnClickGlass);
        }

        public void SetInvisible()
        {
            _imgBackground.color = Color.clear;
        }

        private void OnClickGlass()
        {
            OnClick.SafeInvoke(this);
        }
    }
}
