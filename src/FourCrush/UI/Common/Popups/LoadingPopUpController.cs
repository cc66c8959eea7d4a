/*
 * Popup that pauses the app while an ad from UnityAdService plays, and closes when the service
 * reports that the ad failed, finished or was closed. The caller picks the ad kind with the first
 * start argument: true requests a rewarded ad and false an interstitial. A finished ad fires
 * AdRewarded before closing, and a failed one closes this popup and opens the no-video popup.
 * Close clears the pause flag, so every exit undoes the pause.
 */
using System;
using UnityEngine;
using SyroLio.Core;
using SyroLio.UI;
using FourCrush.App;
using FourCrush.UI.Common.Popups;
using Sources.FourCrush;

namespace FourCrush.UI.Common.Popups
{
    public class LoadingPopUpController : UIPopUpController
    {
        #region Events

        public Action AdRewarded;

        #endregion

        #region Fields

        private Coroutine CheckAd;
        #endregion

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be a boxed bool; a missing argument or one of another type throws here.
            var reward = (bool)args[0];
            AppController.Instance.Model.IsPaused = true;
            UnityAdService.Instance.AdFailed += OnAdFailed;
            UnityAdService.Instance.AdFinished += OnAdFinished;
            UnityAdService.Instance.AdClosed += OnAdClosed;
            if (reward)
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

        /// <summary>
        /// Passes itself as the loaded callback, so each time the service calls it, Show is
        /// requested again.
        /// </summary>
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

        private void OnAdFinished()
        {
            AdRewarded.SafeInvoke();
            Close();
        }

        private void OnAdClosed()
        {
            Close();
        }

        /// <summary>
        /// Each ad handler leaves through this override, so the pause set in OnStart is always
        /// undone.
        /// </summary>
        protected override void Close()
        {
            AppController.Instance.Model.IsPaused = false;
            base.Close();
        }
    }
}
