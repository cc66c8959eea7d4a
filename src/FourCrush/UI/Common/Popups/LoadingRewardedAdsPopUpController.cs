/*
 * Variant of the loading popup that picks the ad kind from whether AdRewarded has a handler, and
 * plays a coin animation before closing after a rewarded ad. A finished ad only records isFinished
 * and pays the reward; the popup stays open until the service reports the ad closed. At that point
 * a finished ad triggers the view's animation and a close 1.4 seconds later, just after the
 * 1.3-second tweens end; otherwise the popup closes at once.
 */
using System;
using SyroLio.UI;
using SyroLio.Core;
using SyroLio.Coroutine;
using FourCrush.UI.Common.Popups;
using FourCrush.App;
using Sources.FourCrush;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Common.Popups
{
    public class LoadingRewardedAdsPopUpController : UIPopUpController
    {
        #region Events

        public Action AdRewarded;
        public bool isFinished;

        #endregion

        #region Fields

        private Coroutine CheckAd;
        [SerializeField] LoadingRewardedAdsView View;
        #endregion

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            AppController.Instance.Model.IsPaused = true;
            UnityAdService.Instance.AdFailed += OnAdFailed;
            UnityAdService.Instance.AdFinished += OnAdFinished;
            UnityAdService.Instance.AdClosed += OnAdClosed;
            // AdRewarded must be assigned before OnStart runs; with no handler, an interstitial is
            // shown instead of a rewarded ad.
            if (AdRewarded != null)
                UnityAdService.Instance.Show(OnRewardAdLoaded);
            else
                UnityAdService.Instance.ShowInterstitial(OnInterstitialAdLoaded);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            UnityAdService.Instance.AdFailed -= OnAdFailed;
            UnityAdService.Instance.AdFinished -= OnAdFinished;
            UnityAdService.Instance.AdClosed -= OnAdClosed;
        }

        private void OnRewardAdLoaded()
        {
            UnityAdService.Instance.Show(OnRewardAdLoaded);
        }

        private void OnInterstitialAdLoaded()
        {
            UnityAdService.Instance.ShowInterstitial(OnInterstitialAdLoaded);
        }

        private void OnAdFailed()
        {
            Close();
            PopUpManager.Instance.OpenPopUp<NoVideoAvailablePopUpController>();
        }

        /// <summary>
        /// Does not close the popup: closing waits for OnAdClosed, which reads isFinished to choose
        /// the animated path.
        /// </summary>
        private void OnAdFinished()
        {
            isFinished = true;
            AdRewarded.SafeInvoke();
        }

        private void OnAdClosed()
        {
            if (isFinished)
            {
                View.AnimateReward();
                CoroutineRunner.Wait(1.4f, Close);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Clears the pause on every exit, including the delayed close after the reward animation.
        /// </summary>
        protected override void Close()
        {
            AppController.Instance.Model.IsPaused = false;
            base.Close();
        }
    }
}
