/*
 * Runs the coin shop popup. Initialize reads a bool from args[0] that decides whether the boosters
 * button is switched on, binds the view to the app model, wires the buttons, subscribes to the
 * purchase service's success and failure events, registers two consumable coin packs and starts a
 * one-second timer. The buy buttons go through the purchase service, and its success event credits
 * the matching pack's coins and saves the model. The video button opens a rewarded-ad popup; its
 * reward adds one coin and restarts the ad cooldown. OnReleaseResources removes the subscriptions
 * and Close stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FourCrush.App;
using FourCrush.Scenes.Game;
using FourCrush.UI.Game.Popups;
using SyroLio.Core;
using SyroLio.Coroutine;
using SyroLio.IAP;
using SyroLio.UI;
using Sources.FourCrush.Configs;
using Sources.FourCrush.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FourCrush.UI.Common.Popups
{
    public class ShopPopUpController : UIPopUpControllerWithAnimation
    {
        [SerializeField] public ShopPopUpView View;
	    
	    public event Action ModelUpdated;
	    
	    /// <summary>
	    /// Maps each store product to the coins it grants. OnPurchaseSuccessed looks the bought id
	    /// up here, so the ids passed to Purchase must match the ones added in Initialize.
	    /// </summary>
	    private Dictionary<StoreProduct, int> _products = new Dictionary<StoreProduct, int>();
	    
	    private bool _isShowBoosterShop;
	    
	    public override void Initialize(params object[] args)
	    {
		    OnStart(args);

		    // args must start with a bool: an empty array throws IndexOutOfRangeException and any
		    // other type throws InvalidCastException. The boosters shop opens this popup with
		    // false, so the boosters button is not switched on.
		    _isShowBoosterShop = (bool)args[0];
		    
		    View.Model = AppController.Instance.Model;
		    View.CoinsTxt.text = View.Model.Coins.ToString();

		    if (_isShowBoosterShop)
		    {
			    View.BtnBuyBoosters.gameObject.SetActive(true);
			    View.BtnBuyBoosters.onClick.AddListener(OnBuyBoostersButtonClicked);
		    }
		    
		    View.BtnVideo.onClick.AddListener(OnVideoButtonClicked);
		    View.BtnBuy70.onClick.AddListener(OnBuy70ButtonClicked);
		    View.BtnBuy150.onClick.AddListener(OnBuy150ButtonClicked);

		    // The purchase service is a shared instance that outlives this popup, so these
		    // handlers are removed again in OnReleaseResources.
		    IAPService.Instance.PurchaseSuccessed += OnPurchaseSuccessed;
		    IAPService.Instance.PurchaseFailed += OnPurchaseFailed;

		    _products.Add(new StoreProduct
		    {
			    StoreProductId = "com.ralvevan.fourcrush.inapp.coinspack0",
			    Type = ProductType.CONSUMABLE
		    }, 70);
		    
		    _products.Add(new StoreProduct
		    {
			    StoreProductId = "com.ralvevan.fourcrush.inapp.coinspack1",
			    Type = ProductType.CONSUMABLE
		    }, 150);

		    // The purchase service gets only the product list; the coin amounts stay here in
		    // _products.
		    IAPService.Instance.Initialize(_products.Keys.ToList());

		    // Runs TimerUpdate once a second with no practical end, so the ad countdown keeps
		    // refreshing until Close stops it through TimeUpdate.
		    TimeUpdate = CoroutineRunner.EverySeconds(float.MaxValue, 1f, TimerUpdate);

		    View.Model.SetChanged();
	    }

		
	    protected override void OnReleaseResources()
	    {
		    base.OnReleaseResources();
		    if (SceneManager.GetActiveScene().name == "Game")
		    {
			    View.BtnBuyBoosters.gameObject.SetActive(false);
			    View.BtnBuyBoosters.onClick.RemoveListener(OnBuyBoostersButtonClicked);
		    }
			View.BtnVideo.onClick.RemoveListener(OnVideoButtonClicked);
			View.BtnBuy70.onClick.RemoveListener(OnBuy70ButtonClicked);
			View.BtnBuy150.onClick.RemoveListener(OnBuy150ButtonClicked);
			
			IAPService.Instance.PurchaseSuccessed -= OnPurchaseSuccessed;
			IAPService.Instance.PurchaseFailed -= OnPurchaseFailed;
		}


	    private void OnBuyBoostersButtonClicked()
	    {
		    // The boosters popup opens from AfterCloseEvent, after this popup has closed. Its
		    // Closed event is forwarded as ModelUpdated, so whoever opened the coin shop hears
		    // about changes made there.
		    AfterCloseEvent += () =>
		    {
			    var popup = PopUpManager.Instance.OpenPopUp<BoostersShopPopUpController>();

			    popup.Closed += x =>
			    {
				    ModelUpdated.SafeInvoke();
			    };
		    };

		    Close();
	    }

	    private void OnVideoButtonClicked()
	    {
		    SoundManager.Instance.PlayEffect(SoundEffect.Button);
		    var popup = PopUpManager.Instance.OpenPopUp<LoadingRewardedAdsPopUpController>();
		    // Each click subscribes to a newly opened loading popup's reward, so each completed ad
		    // grants one coin.
		    popup.AdRewarded += OnAdRewardedFinished;
	    }
	    
	    private void OnBuy70ButtonClicked()
	    {
		    SoundManager.Instance.PlayEffect(SoundEffect.Button);
		    IAPService.Instance.Purchase("com.ralvevan.fourcrush.inapp.coinspack0");
	    }
	    
	    private void OnBuy150ButtonClicked()
	    {
		    SoundManager.Instance.PlayEffect(SoundEffect.Button);
		    IAPService.Instance.Purchase("com.ralvevan.fourcrush.inapp.coinspack1");
	    }

	    private void OnPurchaseFailed()
	    {
	    }

	    private void OnPurchaseSuccessed(string id)
	    {
		    // First throws InvalidOperationException if the id matches no registered pack. For the
		    // second pack's id this adds 150 coins, so 40 becomes 190.
		    View.Model.Coins += _products.First(x => x.Key.StoreProductId == id).Value;

		    var globalConfigModel = new GlobalConfig(String.Empty)
		    {
			    Model = AppController.Instance.Model
		    };
		    
		    globalConfigModel.Save();

		    View.Model.SetChanged();
	    }
	    
	    private void OnAdRewardedFinished()
	    {
		    AppController.Instance.Model.Coins++;
		    // Stamps the reward time in ticks. The view counts the free-ad cooldown down from this
		    // value, so the video button stays off until the cooldown runs out.
		    AppController.Instance.Model.LastFreeAdsShowTime = DateTime.Now.Ticks;

		    var globalConfigModel = new GlobalConfig(String.Empty)
		    {
			    Model = AppController.Instance.Model
		    };
		    
		    globalConfigModel.Save();
		    
		    AppController.Instance.Model.SetChanged();

		    ModelUpdated.SafeInvoke();
	    }
	    
	    public Coroutine TimeUpdate;

	    private void TimerUpdate(float time)
	    {
		    View.Model.SetChanged();
	    }

	    protected override void Close()
	    {
			StopCoroutine(TimeUpdate);
		    base.Close();
	    }
    }
}
