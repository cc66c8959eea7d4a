// The shops: boosters for coins, the coin shop's video and packs, no ad available.
using System;
using FourCrush.App;
using UnityEngine.Purchasing;
using Xunit;

namespace FourCrush.Tests.Game
{
    public class ShopTests
    {
        [Theory]
        [InlineData(10, 1)]
        [InlineData(9, 0)] // too few coins for 5 + 3 + 2
        public void BoostersAreBoughtWithCoins(int coins, int bought)
        {
            using var game = PlayTests.Play("", "R", global: $"\"Coins\":{coins}");
            // One of each booster costs 5 + 3 + 2 = 10; with 9 coins nothing is bought and the
            // shop stays open.
            game.Run("click _bestScoreButton", "click Boost5x5/_btnPlus", "click BoostRotate/_btnPlus", "click BoostDelete/_btnPlus", "click BtnBuy", "wait 0.5");
            var model = AppController.Instance.Model;
            Assert.Equal((bought, bought, bought, coins - 10 * bought), (model.Bombs, model.Rotates, model.Removes, model.Coins));
            Assert.Equal(bought == 0, Session.Open("BoostersShop"));
            Assert.Contains($"_bombBoosterText: {(bought == 0 ? "+" : "1")}\n", game.Run("show"));
            if (bought == 1)
            {
                // The saved JSON must hold these fields one after another in this order.
                Assert.Contains("\"Coins\":0,\"CurrentMode\":0,\"IsLeft\":false,\"Bombs\":1,\"Rotates\":1,\"Removes\":1", game.Saved("global_config.json"));
            }
        }

        [Fact]
        public void BoosterCountsStayWithinZeroToNineAndTotalTheirPrices()
        {
            using var game = PlayTests.Play("", "R");
            game.Run("click _bestScoreButton");
            // Ten clicks up stop the bomb count at 9, and ten clicks down keep the delete count at
            // 0.
            for (int i = 0; i < 10; i++)
            {
                game.Run("click Boost5x5/_btnPlus", "click BoostDelete/_btnMinus");
            }
            // Two clicks up and one down leave the rotate count at 1: 9 × 5 + 1 × 3 = 48.
            string shown = game.Run("click BoostRotate/_btnPlus", "click BoostRotate/_btnPlus", "click BoostRotate/_btnMinus", "show");
            Assert.Contains("Boost5x5/_txtCount: 9\n", shown);
            Assert.Contains("BoostDelete/_txtCount: 0\n", shown);
            Assert.Contains("TxtTotalPrice: 48\n", shown);
        }

        [Fact]
        public void StockLeftFromAnEarlierGameIsRefundedIntoCoins()
        {
            // Left stock is turned back into coins at the shop prices: 1 + 1 × 5 + 2 × 3 + 3 × 2 =
            // 18, and all counts drop to 0.
            using var game = PlayTests.Play("", "R", global: "\"Coins\":1,\"Bombs\":1,\"Rotates\":2,\"Removes\":3");
            Assert.Contains("_coinsText: 18\n", game.Run("show"));
            Assert.Equal(0, AppController.Instance.Model.Bombs + AppController.Instance.Model.Rotates + AppController.Instance.Model.Removes);
        }

        [Fact]
        public void ShopVideoGivesACoinThenWaitsAndCoinPacksAreDeclined()
        {
            using var game = PlayTests.Play("", "R", global: "\"Coins\":20");
            // The video adds one coin, 20 becomes 21, and then the button is disabled while the
            // timer counts down from just under five minutes.
            string shown = game.Run("click _coinsButton", "wait 0.5", "click BtnVideo", "wait 2", "show");
            Assert.Contains("Ad: shown rewardedVideo", shown);
            Assert.Contains("GameSceneController/_view/_coinsComponent/_coinsText: 21\n", shown);
            Assert.Contains("TimeTxt: 4:5", shown);
            Assert.Contains("button BtnVideo [disabled]", shown);
            Assert.False(Session.Open("LoadingRewardedAds"));
            Assert.Contains("\"Coins\":21", game.Saved("global_config.json"));
            // With no purchase approver set, both packs are declined and the coins stay at 21.
            shown = game.Run("click BtnBuy70", "click BtnBuy150", "wait 0.5", "show");
            Assert.Contains("IAP: purchase of com.ralvevan.fourcrush.inapp.coinspack0 declined", shown);
            Assert.Contains("IAP: purchase of com.ralvevan.fourcrush.inapp.coinspack1 declined", shown);
            Assert.Contains("Shop(Clone)/View/CoinsTxt: 21\n", shown);
        }

        [Theory]
        [InlineData(6, "Play", "pressable")]
        [InlineData(4, "0:5", "disabled")]
        public void ShopVideoWaitsFiveMinutesAfterTheLast(int minutesAgo, string time, string state)
        {
            // LastFreeAdsShowTime is in local-time ticks. Six minutes ago is past the five-minute
            // wait; four minutes ago leaves under a minute, so the time reads "0:5…".
            using var game = new Session($"\"LastFreeAdsShowTime\":{DateTime.Now.AddMinutes(-minutesAgo).Ticks}");
            string shown = game.Run("click _coinsButton", "wait 0.5", "show");
            Assert.Contains($"TimeTxt: {time}", shown);
            Assert.Contains($"button BtnVideo [{state}]", shown);
        }

        [Fact]
        public void PaidCoinPackAddsItsCoinsAndIsSaved()
        {
            using var game = new Session("\"Coins\":5");
            // This approves every product id; the finally block clears it so later tests see
            // declines again.
            UnityPurchasing.PurchaseApprover = id => true;
            try
            {
                // The 70-coin pack takes 5 coins to 75.
                Assert.Contains("_coinsText: 75\n", game.Run("click _coinsButton", "wait 0.5", "click BtnBuy70", "wait 0.5", "show"));
                Assert.Contains("\"Coins\":75", game.Saved("global_config.json"));
            }
            finally
            {
                UnityPurchasing.PurchaseApprover = null;
            }
        }

        [Fact]
        public void NoAdAvailableShowsNoVideoForThreeSeconds()
        {
            // noAds sets FOURCRUSH_NO_ADS, so the video request finds no ad.
            using var game = new Session("\"Coins\":20", noAds: true);
            Assert.Contains("Ad: none available", game.Run("click _coinsButton", "wait 0.5", "click BtnVideo", "wait 0.1"));
            Assert.True(Session.Open("NoVideoAvailable"));
            // At 2.9 s the pop-up is still open; at 3.1 s it has closed.
            game.Run("wait 2.8");
            Assert.True(Session.Open("NoVideoAvailable"));
            game.Run("wait 0.2");
            Assert.False(Session.Open("NoVideoAvailable"));
            // No coin is given, and the game is left unpaused.
            Assert.Equal(20, AppController.Instance.Model.Coins);
            Assert.False(AppController.Instance.Model.IsPaused);
        }
    }
}
