/*
 * Popup that scales its transform from zero up to full size over a quarter second when it opens.
 * On close it scales back down to zero. The base close and AfterCloseEvent run only after the
 * shrinking tween completes.
 */
using System;
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;

namespace Sources.FourCrush.UI
{
    public class UIPopUpControllerWithAnimation : UIPopUpController
    {
        private const float Duration = 0.25f;

        [SerializeField] protected Transform _transform;

        public event Action AfterCloseEvent;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _transform.localScale = Vector3.zero;
            _transform.DOScale(1f, Duration);
        }

        protected override void Close()
        {
            _transform.DOScale(0f, Duration).OnComplete(() =>
            {
                base.Close();
                AfterCloseEvent.SafeInvoke();
            });
        }
    }
}
