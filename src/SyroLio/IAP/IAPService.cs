/*
 * Routes in-app purchase requests from game code to a store platform and reports the outcomes back
 * through events. Init creates the Unity IAP platform and subscribes to its success and failure
 * callbacks. Initialize and Purchase should only be called after Init has run, since _storeService
 * stays null until then. StoreProduct holds the catalogue entries handed to Initialize.
 */
using SyroLio.Core;

using SyroLio.Extentions;

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SyroLio.IAP
{
    public class IAPService : MonoSingleton<IAPService>
    {
        IIAPPlatform _storeService;

        public IAPService() { }

        public event Action<string> PurchaseSuccessed;
        public event Action PurchaseFailed;

        protected override void Init()
        {
            base.Init();
            _storeService = new UnityIAPPlatform();
            _storeService.OnSuccessed += OnPurchaseSuccessed;
            _storeService.OnFailed += OnPurchaseFailed;
        }

        public void Initialize(List<StoreProduct> products)
        {
            _storeService.Initialize(products);
        }


        public void Purchase(string id)
        {
            _storeService.Purchase(id);
        }

        void OnPurchaseSuccessed(string id)
        {
            Debug.Log("IAP SUCCESSED: " + id);
            PurchaseSuccessed.SafeInvoke(id);
        }

        void OnPurchaseFailed(string error)
        {
            // The error text is only logged here; PurchaseFailed subscribers receive no argument.
            Debug.Log("IAP FAILED: " + error);
            PurchaseFailed.SafeInvoke();
        }


    }

    public sealed class StoreProduct
    {
        public string Name;
        public string CurrencyCode;
        public string StoreProductId;
        /// <summary>
        /// The price is held as text, so it is never used in arithmetic here.
        /// </summary>
        public string Price;
        public ProductType Type;
    }

}
