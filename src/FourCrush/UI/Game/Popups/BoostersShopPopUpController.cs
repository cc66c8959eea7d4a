/*
 * Runs the booster shop popup. It loads the three boosters' names and prices from the power-up
 * config and sums the player's selection into _totalPrice from each BoosterComponent's signed
 * price deltas. Buy deducts that total from the coins, adds the picked counts to the model's
 * booster stocks, saves and closes. The coins button closes this popup and then opens the coin
 * shop, and the video button grants one coin per rewarded ad on the cooldown the view displays.
 * BoosterClose fires whenever Close runs, and ModelUpdate fires after coin or stock changes;
 * GameOverPopUpController assigns both.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Game;
using FourCrush.UI.Common.Components;
using FourCrush.UI.Common.Popups;
using SyroLio.Configs;
using SyroLio.Coroutine;
using SyroLio.Core;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using Sources.FourCrush.Configs;
using Sources.FourCrush.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace FourCrush.UI.Game.Popups
{
    public class BoostersShopPopUpController : UIPopUpControllerWithAnimation
    {
        [SerializeField] public BoostersShopPopUpView View;
        
        /// <summary>
        /// Running cost of the current selection. OnPriceChanged keeps it equal to the sum of price
        /// times count over the three components.
        /// </summary>
        private int _totalPrice;
        
        public Action BoosterClose;
        
        public Action ModelUpdate;
        
        
        public override void Initialize(object[] args)
        {
            OnStart(args);
            
            View.Model = AppController.Instance.Model;

            var boostersConfig = PoweUpConfig.LoadFromResources(PoweUpConfig.FileName);
            View.CoinsComponent.CoinsText.text = View.Model.Coins.ToString();
            
            // Reset here because BoosterComponent zeroes its count on enable without reporting a
            // delta.
            _totalPrice = 0;
            View.TxtTotalPrice.text = _totalPrice.ToString();
            
            View.Boost5x5.SetUp(boostersConfig.Boost5x5);
            View.BoostRotate.SetUp(boostersConfig.BoostRotate);
            View.BoostDelete.SetUp(boostersConfig.BoostRemove);
            
            View.Boost5x5.PriceChanged += OnPriceChanged;
            View.BoostRotate.PriceChanged += OnPriceChanged;
            View.BoostDelete.PriceChanged += OnPriceChanged;
            
            View.CoinsComponent.CoinsButton.onClick.AddListener(OnCoinsButtonClicked);
            View.BtnBuy.onClick.AddListener(OnBuyButtonClicked);
            View.BtnVideo.onClick.AddListener(OnVideoButtonClicked);

            // Ticks once a second so the ad countdown text refreshes; OnReleaseResources stops it.
            TimeUpdate = CoroutineRunner.EverySeconds(float.MaxValue, 1f, TimerUpdate);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.Boost5x5.PriceChanged -= OnPriceChanged;
            View.BoostRotate.PriceChanged -= OnPriceChanged;
            View.BoostDelete.PriceChanged -= OnPriceChanged;
            
            View.CoinsComponent.CoinsButton.onClick.RemoveListener(OnCoinsButtonClicked);
            View.BtnBuy.onClick.RemoveListener(OnBuyButtonClicked);
            View.BtnVideo.onClick.RemoveListener(OnVideoButtonClicked);
            
            StopCoroutine(TimeUpdate);
        }

        private void OnCoinsButtonClicked()
        {
            AfterCloseEvent += () =>
            {
                // Passing false tells the coin shop not to switch on its boosters button. The coin
                // shop's ModelUpdated is forwarded to this popup's ModelUpdate, so the original
                // listener still hears about coin changes.
                var popup = PopUpManager.Instance.OpenPopUp<ShopPopUpController>(false);
                
                popup.ModelUpdated += () =>
                {
                    ModelUpdate.SafeInvoke();
                };
            };

            Close();
        }

        private void OnBuyButtonClicked()
        {
            // Buying is all or nothing: with too few coins nothing changes and the popup stays
            // open.
            if (View.Model.Coins < _totalPrice)
            {
                return;
            }

            View.Model.Coins -= _totalPrice;
            // Each stock is added before that component's OnBuy, because OnBuy zeroes Count and
            // sends the negative total back through OnPriceChanged; in the other order 0 would be
            // added. Example: 2 picked at 10 each adds 2 bombs and sends -20.
            AppController.Instance.Model.Bombs += View.Boost5x5.Count;
            View.Boost5x5.OnBuy();
            AppController.Instance.Model.Rotates += View.BoostRotate.Count;
            View.BoostRotate.OnBuy();
            AppController.Instance.Model.Removes += View.BoostDelete.Count;
            View.BoostDelete.OnBuy();
            
            var globalConfigModel = new GlobalConfig(String.Empty)
            {
                Model = AppController.Instance.Model
            };
            
            globalConfigModel.Save();

            ModelUpdate.SafeInvoke();
            
            View.Model.SetChanged();
            
            Close();
        }
        
        private void OnVideoButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            var popup = PopUpManager.Instance.OpenPopUp<LoadingRewardedAdsPopUpController>();
            popup.AdRewarded += OnAdRewardedFinished;
        }

        private void OnPriceChanged(int price)
        {
            // The price is signed: plus the unit price on a plus click, minus the unit price on a
            // minus click, and minus price times count on buy.
            _totalPrice += price;
            View.TxtTotalPrice.text = _totalPrice.ToString();
        }

        private void OnAdRewardedFinished()
        {
            AppController.Instance.Model.Coins++;
            
            AppController.Instance.Model.LastFreeAdsShowTime = DateTime.Now.Ticks;

            var globalConfigModel = new GlobalConfig(String.Empty)
            {
                Model = AppController.Instance.Model
            };
		    
            globalConfigModel.Save();
		    
            AppController.Instance.Model.SetChanged();

            ModelUpdate.SafeInvoke();
        }
        
        public Coroutine TimeUpdate;

        private void TimerUpdate(float time)
        {
            View.Model.SetChanged();
        }

        protected override void Close()
        {
            BoosterClose.SafeInvoke();
            base.Close();
        }
    }
}
