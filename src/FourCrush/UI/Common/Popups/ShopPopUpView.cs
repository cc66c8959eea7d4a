/*
 * Shows the coin balance and the free-ad cooldown when the model changes. The cooldown is
 * FREE_ADS_DELEY minutes minus the time since the last rewarded ad; while it is positive it shows
 * as minutes:seconds and the video button is disabled.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Game;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Common.Popups
{
    public class ShopPopUpView : MGMonoBehaviourWithModel<AppModel>
    {
        [SerializeField] public Text CoinsTxt;
        [SerializeField] public Text TimeTxt;
        [SerializeField] public Button BtnVideo;
        [SerializeField] public Button BtnBuy70;
        [SerializeField] public Button BtnBuy150;
        [SerializeField] public Button BtnBuyBoosters;
        
        protected override void OnModelChanged(AppModel model)
        {
	        base.OnModelChanged(model);
			CoinsTxt.text = model.Coins.ToString();
			
			var oldTime = new DateTime(AppController.Instance.Model.LastFreeAdsShowTime);
			var span = new TimeSpan(0, 0, GameSettings.FREE_ADS_DELEY, 0) - (DateTime.Now.Subtract(oldTime));

			// With a 5-minute delay and 3:20 elapsed, the span is 1:40. A stamp of 0 makes the
			// elapsed time huge, so the span goes negative and the text reads Play.
			if (span.Ticks > 0)
			{
				TimeTxt.text = $"{span.Minutes}:{span.Seconds:00}";
				BtnVideo.interactable = false;
				
				return;
			}
			
			TimeTxt.text = "Play";
			BtnVideo.interactable = true;
        }
    }
}
