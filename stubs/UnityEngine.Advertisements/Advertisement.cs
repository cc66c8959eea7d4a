// Stand-in for Unity Ads: loads an ad on a later frame (none with FOURCRUSH_NO_ADS=1); a shown ad is watched to the end and used up.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Advertisements
{
    public enum UnityAdsInitializationError
    {
        UNKNOWN
    }

    public enum UnityAdsLoadError
    {
        NO_FILL
    }

    public enum UnityAdsShowError
    {
        NOT_READY
    }

    public enum UnityAdsShowCompletionState
    {
        COMPLETED
    }

    public interface IUnityAdsInitializationListener
    {
        void OnInitializationComplete();

        void OnInitializationFailed(UnityAdsInitializationError error, string message);
    }

    public interface IUnityAdsLoadListener
    {
        void OnUnityAdsAdLoaded(string placementId);

        void OnUnityAdsFailedToLoad(string placementId, UnityAdsLoadError error, string message);
    }

    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowFailure(string placementId, UnityAdsShowError error, string message);

        void OnUnityAdsShowStart(string placementId);

        void OnUnityAdsShowClick(string placementId);

        void OnUnityAdsShowComplete(string placementId, UnityAdsShowCompletionState showCompletionState);
    }

    public static class Advertisement
    {
        private static readonly HashSet<string> _loaded = new HashSet<string>();

        /// <summary>
        /// gameId and testMode are ignored and initialization always completes on a later frame;
        /// the real Unity Ads can report OnInitializationFailed.
        /// </summary>
        public static void Initialize(string gameId, bool testMode, IUnityAdsInitializationListener listener)
        {
            HiddenRunner.Later(listener.OnInitializationComplete);
        }

        public static void Load(string placementId, IUnityAdsLoadListener listener)
        {
            HiddenRunner.Later(() =>
            {
                if (Environment.GetEnvironmentVariable("FOURCRUSH_NO_ADS") == "1")
                {
                    Console.WriteLine("Ad: none available");
                    listener.OnUnityAdsFailedToLoad(placementId, UnityAdsLoadError.NO_FILL, "No ad available");
                    return;
                }
                _loaded.Add(placementId);
                Console.WriteLine("Ad: loaded " + placementId);
                listener.OnUnityAdsAdLoaded(placementId);
            });
        }

        public static void Show(string placementId, IUnityAdsShowListener listener)
        {
            if (_loaded.Remove(placementId))
            {
                HiddenRunner.Run(Play(placementId, listener));
                return;
            }
            HiddenRunner.Later(() =>
            {
                Console.WriteLine("Ad: none available");
                listener.OnUnityAdsShowFailure(placementId, UnityAdsShowError.NOT_READY, "No ad loaded");
            });
        }

        /// <summary>
        /// The ad always ends COMPLETED two frames after Show and never calls OnUnityAdsShowClick,
        /// unlike real ads, which a player can click or skip.
        /// </summary>
        private static IEnumerator Play(string placementId, IUnityAdsShowListener listener)
        {
            yield return null;
            Console.WriteLine("Ad: shown " + placementId);
            listener.OnUnityAdsShowStart(placementId);
            yield return null;
            listener.OnUnityAdsShowComplete(placementId, UnityAdsShowCompletionState.COMPLETED);
        }
    }
}
