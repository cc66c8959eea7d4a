/*
 * Ad service over Unity Ads. PreCache initializes the SDK, and once initialization completes, the
 * rewarded and interstitial placements are preloaded. Loaded placements are kept in a set. Show
 * and ShowInterstitial play an ad at once if its placement is loaded. Otherwise they store a
 * callback and request a load. Load results run the stored callback or raise AdFailed. Finished,
 * closed and failed shows are raised as events.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine.Advertisements;

namespace Sources.FourCrush
{
    public sealed class UnityAdService : MonoSingleton<UnityAdService>, IUnityAdsInitializationListener,
        IUnityAdsLoadListener, IUnityAdsShowListener
    {
        private const string GameId = "YOUR_GAME_ID";
        private const string RewardedPlacement = "rewardedVideo";
        private const string InterstitialPlacement = "video";

        public event Action AdFinished;
        public event Action AdClosed;
        public event Action AdFailed;

        private readonly HashSet<string> _loaded = new HashSet<string>();
        private readonly Dictionary<string, Action> _onLoaded = new Dictionary<string, Action>();

        public void PreCache()
        {
            Advertisement.Initialize(GameId, false, this);
        }

        public void Show(Action onLoaded)
        {
            Show(RewardedPlacement, onLoaded);
        }

        public void ShowInterstitial(Action onLoaded)
        {
            Show(InterstitialPlacement, onLoaded);
        }

        private void Show(string placementId, Action onLoaded)
        {
            // Remove both checks and clears the loaded mark, so each load serves exactly one show,
            // and the next show must load again.
            if (_loaded.Remove(placementId))
            {
                Advertisement.Show(placementId, this);
                return;
            }

            // Only one pending callback is kept per placement, so a second request made before the
            // load finishes replaces the first.
            _onLoaded[placementId] = onLoaded;
            Advertisement.Load(placementId, this);
        }

        public void OnInitializationComplete()
        {
            Advertisement.Load(RewardedPlacement, this);
            Advertisement.Load(InterstitialPlacement, this);
        }

        public void OnInitializationFailed(UnityAdsInitializationError error, string message)
        {
        }

        public void OnUnityAdsAdLoaded(string placementId)
        {
            // The mark is set before the callback runs, so a Show called from inside the callback
            // plays the ad at once.
            _loaded.Add(placementId);
            if (_onLoaded.Remove(placementId, out var onLoaded))
            {
                onLoaded.SafeInvoke();
            }
        }

        public void OnUnityAdsFailedToLoad(string placementId, UnityAdsLoadError error, string message)
        {
            // AdFailed is raised only when a caller is waiting on this placement; a failed preload
            // raises nothing.
            if (_onLoaded.Remove(placementId))
            {
                AdFailed.SafeInvoke();
            }
        }

        public void OnUnityAdsShowFailure(string placementId, UnityAdsShowError error, string message)
        {
            AdFailed.SafeInvoke();
        }

        public void OnUnityAdsShowStart(string placementId)
        {
        }

        public void OnUnityAdsShowClick(string placementId)
        {
        }

        public void OnUnityAdsShowComplete(string placementId, UnityAdsShowCompletionState showCompletionState)
        {
            // AdFinished is raised only for a completed view, while AdClosed follows for every
            // completion state, skipped views included.
            if (showCompletionState == UnityAdsShowCompletionState.COMPLETED)
            {
                AdFinished.SafeInvoke();
            }

            AdClosed.SafeInvoke();
        }
    }
}
