/*
 * Draws the booster shop from the app model. Coins go to CoinsComponent. The free-ad cooldown,
 * FREE_ADS_DELEY minutes from the last rewarded ad, shows as a countdown with BtnVideo disabled,
 * or as Play with it enabled. The controller, not this method, drives the booster components and
 * the total price text.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Game;
using FourCrush.UI.Common.Components;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Game.Popups
{
    public class BoostersShopPopUpView : MGMonoBehaviourWithModel<AppModel>
    {
        [SerializeField] public BoosterComponent Boost5x5;
        [SerializeField] public BoosterComponent BoostRotate;
        [SerializeField] public BoosterComponent BoostDelete;
        [SerializeField] public Text TxtTotalPrice;
        
        [SerializeField] public Text TimeTxt;
        [SerializeField] public Button BtnBuy;
        [SerializeField] public Button BtnVideo;
        
        [SerializeField] public CoinsComponent CoinsComponent;

        protected override void OnModelChanged(AppModel model)
        {
            base.OnModelChanged(model);
            CoinsComponent.CoinsText.text = model.Coins.ToString();
            
            var oldTime = new DateTime(AppController.Instance.Model.LastFreeAdsShowTime);
            // TimeSpan(0,0,m,0) is m minutes, and subtracting the time since the stamp leaves what
            // remains: 10 minutes minus 7:15 gives 2:45.
            var span = new TimeSpan(0, 0, GameSettings.FREE_ADS_DELEY, 0) - (DateTime.Now.Subtract(oldTime));

            if (span.Ticks > 0)
            {
                // Seconds are padded to two digits, so 2 minutes 5 seconds shows as 2:05.
                TimeTxt.text = $"{span.Minutes}:{span.Seconds:00}";
                BtnVideo.interactable = false;
				
                return;
            }
			
            TimeTxt.text = "Play";
            BtnVideo.interactable = true;
        }
    }
}
