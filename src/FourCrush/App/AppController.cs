/*
 * Loads the persisted app model when the singleton starts, applies its sound volume, registers
 * every popup controller against a resource path and pre-caches ads. The loaded Model is the
 * shared state for the whole app. ChangeUIMode is the one place here that writes to it: it updates
 * the mode, notifies subscribers, then saves the entire model back to disk. Popups are bound in
 * Init and all unbound in OnReleaseResources, so every binding lasts as long as this singleton.
 */
using System;
using DG.Tweening;
using FourCrush.Scenes.Game;
using FourCrush.UI.Common.Popups;
using FourCrush.UI.Game.Popups;
using FourCrush.UI.Lobby.Popups;
using SyroLio.Configs;
using SyroLio.Core;
using SyroLio.UI;
using Sources.FourCrush;
using Sources.FourCrush.Configs;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FourCrush.App
{
    public sealed class AppController : MonoSingleton<AppController>
    {
        /// <summary>
        /// Raised only when the mode actually changes, and it carries the new mode.
        /// </summary>
        public event Action<Mode> UIModeChanged;

        public AppModel Model { get; set; }
        protected override void Init()
        {
            base.Init();
            
            // A saved file wins; when Load returns null, the bundled copy in Resources with the
            // same file name is used instead.
            GlobalConfig config = GlobalConfig.Load(GlobalConfig.FileName) ?? GlobalConfig.LoadFromResources(GlobalConfig.FileName);

            Model = config.Model;
            
            // Sets Unity's global listener volume, which expects a value from 0 to 1.
            AudioListener.volume = Model.SoundVolume;

            BindPopups();
            
            UnityAdService.Instance.PreCache();
        }
        
        private void BindPopups()
        {
            // Each popup type is tied to a prefab path, grouped by the area that uses it: Common,
            // Lobby and Game.
            PopUpManager.Instance.BindPopUp<ShopPopUpController>("UI/Popups/Common/Popup - Shop");
            PopUpManager.Instance.BindPopUp<LoadingPopUpController>("UI/Popups/Common/Popup - Loading");
            PopUpManager.Instance.BindPopUp<LoadingRewardedAdsPopUpController>("UI/Popups/Common/Popup - LoadingRewardedAds");
            PopUpManager.Instance.BindPopUp<NoVideoAvailablePopUpController>("UI/Popups/Common/Popup - NoVideoAvailable");
            
            PopUpManager.Instance.BindPopUp<SettingsPopUpController>("UI/Popups/Lobby/Popup - Settings");
            PopUpManager.Instance.BindPopUp<RateUsPopUpController>("UI/Popups/Lobby/Popup - RateUs");
            PopUpManager.Instance.BindPopUp<MoreGamesPopUpController>("UI/Popups/Lobby/Popup - MoreGames");
            PopUpManager.Instance.BindPopUp<GooglePlayPopUpController>("UI/Popups/Lobby/Popup - GooglePlay");
            
            PopUpManager.Instance.BindPopUp<BoostersShopPopUpController>("UI/Popups/Game/Popup - BoostersShop");
            PopUpManager.Instance.BindPopUp<GameOverPopUpController>("UI/Popups/Game/Popup - GameOver");
            PopUpManager.Instance.BindPopUp<RestartPopUpController>("UI/Popups/Game/Popup - Restart");
            PopUpManager.Instance.BindPopUp<PausePopUpController>("UI/Popups/Game/Popup - Pause");
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            PopUpManager.Instance.UnbindAllPopUps();
        }

        public void ChangeUIMode(Mode mode)
        {
            // Returning early means a repeated request neither fires the event nor writes the
            // file.
            if (Model.CurrentMode == mode)
            {
                return;
            }
            
            Model.CurrentMode = mode;
            
            // Subscribers are notified before the save, so they see the new mode even if saving
            // fails afterwards.
            UIModeChanged?.SafeInvoke(Model.CurrentMode);

            // The constructor ignores the name passed in and always uses GlobalConfig.FileName, so
            // this overwrites the same file Init reads. Instance.Model is this object's Model, so
            // any other pending changes to the model are saved along with the mode.
            var config = new GlobalConfig(string.Empty)
            {
                Model = Instance.Model
            };

            config.Save();
        }
    }
}
