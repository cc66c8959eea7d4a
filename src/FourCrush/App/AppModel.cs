/*
 * Holds app-wide state that is saved as GlobalConfig.Model. IsPaused is marked NonSerialized,
 * which keeps it runtime-only.
 */
using System;
using SyroLio.Core;

namespace FourCrush.App
{
    [Serializable]
    public sealed class AppModel : Observable
    {
        public int CurrentBestScore;
        public bool IsShowingNextFigure;
        public float SoundVolume;
        public float MusicVolume;
        public int Coins;
        public Mode CurrentMode;
        public bool IsLeft;
        [NonSerialized]
        public bool IsPaused;
        public int Bombs;
        public int Rotates;
        public int Removes;
        public long LastFreeAdsShowTime;
    }
}
