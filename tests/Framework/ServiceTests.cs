/*
 * Tests for services the game relies on: a downloaded image that is judged by the file's first
 * bytes, the in-app purchase service with its approval hook, and timed UI effects. The effects are
 * a thrown-parts burst, a counting score and a flying score that returns to its pool. Objects come
 * from test prefabs under Resources, and time moves only through Engine.RunSeconds. That is why
 * the positions, sizes and alphas can be asserted at set moments within small tolerances.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FourCrush.Play;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.States;
using SyroLio.Core;
using SyroLio.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FourCrush.Tests.Framework
{
    public sealed class ServiceTests : EngineTest
    {
        [Theory]
        [InlineData("GIF89a", false)]
        [InlineData("\u0089PNG\r\n", true)]
        [InlineData(null, false)] // nothing came
        public void DynamicImageSupportsAllButGif(string head, bool supported)
        {
            // The file lives in the per-test DataPath, which EngineTest deletes afterwards.
            var file = Path.Combine(DataPath, "pic");
            if (head != null)
                File.WriteAllBytes(file, head.Select(c => (byte)c).ToArray());
            var image = new DynamicImage("pic", "file://" + file);
            image.Load(new WWW(image.URL));
            Assert.Equal(supported, image.IsSupported);
            // The file name is the given name plus .png, whatever the content turned out to be.
            Assert.Equal("pic.png", image.FileName);
        }

        [Theory]
        [InlineData(false, "failed")]
        [InlineData(true, "coins")]
        public void PurchaseSucceedsOnlyWhenThePaymentIsApproved(bool approve, string expected)
        {
            var iap = IAPService.Instance;
            // One consumable product is registered, and a frame lets initialization finish before
            // the purchase.
            iap.Initialize(new List<StoreProduct> { new StoreProduct { StoreProductId = "coins", Type = ProductType.CONSUMABLE } });
            Engine.Frame();
            string got = null;
            iap.PurchaseSuccessed += id => got = id;
            iap.PurchaseFailed += () => got = "failed";
            // The approver decides whether the purchase goes through, and null leaves it
            // unapproved; the finally block clears it so later tests start without it.
            UnityEngine.Purchasing.UnityPurchasing.PurchaseApprover = approve ? id => true : null;
            try
            {
                iap.Purchase("coins");
                // A tenth of a second gives the purchase time to raise one of the two events.
                Engine.RunSeconds(0.1f);
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.PurchaseApprover = null;
            }
            Assert.Equal(expected, got);
        }

        [Fact]
        public void ThrownPartsMoveShrinkAndFadeOverTheDuration()
        {
            // The effect's image array is set to three entries before the prefab is instantiated,
            // so three parts are thrown.
            Engine.SetArrayLength(typeof(PartsThrowEffectComponent), "_partsImages", 3);
            var parts = Object.Instantiate(Resources.Load<PartsThrowEffectComponent>("Fw/Parts")).GetComponentsInChildren<Image>();
            Assert.Equal(3, parts.Length);
            Engine.RunSeconds(0.5f);
            // Midway through, the width is at 57.5 on its way to the final 45, and alpha is about
            // 0.5.
            Assert.Equal(57.5f, parts[0].rectTransform.sizeDelta.x, 0.5f);
            Assert.Equal(0.5f, parts[0].color.a, 0.05f); // half faded from opaque
            // 0.5 + 0.55 s runs past the end of the effect, so every part is in its final state.
            Engine.RunSeconds(0.55f);
            foreach (var part in parts)
            {
                var end = part.rectTransform.anchoredPosition;
                // Each part ends between 35 and 70 units from the origin, with a small tolerance
                // on both bounds; the direction is not checked.
                Assert.InRange(System.Math.Sqrt(end.x * end.x + end.y * end.y), 34.9, 70.1);
                Assert.Equal(new Vector2(45, 45), part.rectTransform.sizeDelta);
                Assert.Equal(50, part.rectTransform.localRotation.eulerAngles.z, 0.01f);
                Assert.Equal(0, part.color.a);
            }
        }

        [Theory]
        [InlineData(120)] // over 100: a step each frame
        [InlineData(10)]  // a step each 1/10 s
        public void ScoreCountsUpToTheScore(int score)
        {
            var counter = Object.Instantiate(Resources.Load<ScoreComponent>("Fw/Score"));
            var text = counter.GetComponentInChildren<Text>();
            counter.StartScoreAnim(score);
            Engine.RunSeconds(0.3f);
            // Partway through, the shown number lies strictly between 0 and the target, so the
            // score is counted up rather than set at once.
            Assert.InRange(int.Parse(text.text), 1, score - 1);
            Engine.RunSeconds(1f);
            // After 1.3 s both the text and CurrentScore equal the target.
            Assert.Equal((score.ToString(), score), (text.text, counter.CurrentScore));
        }

        [Fact]
        public void FlyingScoreShowsPlusAndReturnsToThePoolWhenItsFadeEnds()
        {
            PlayHost.Setup();
            var pool = new PoolManager();
            pool.Initialize();
            var cell = new GameObject("cell").transform;
            // A score text is spawned from the pool, with the cell's transform given as the
            // parent.
            var fly = pool.Spawn<FlyScoreComponent>(CellType.SCORE_TEXT, ElementType.NONE, cell);
            fly.Initialize(40);
            var text = fly.GetComponentInChildren<Text>();
            Assert.Equal("+40", text.text);
            Engine.RunSeconds(1);
            // After one second it has risen to about 75 and is still active, because its fade has
            // not ended.
            Assert.Equal(75, fly.transform.localPosition.y, 2f);
            Assert.True(fly.gameObject.activeSelf);
            Engine.RunSeconds(1.05f);
            // At 2.05 s it is inactive, parented back under the pool's holder, and its scale and
            // colour are reset so the next spawn starts fresh.
            Assert.False(fly.gameObject.activeSelf);
            Assert.Equal("[POOL - SCORE_TEXT]", fly.transform.parent.name);
            Assert.Equal((Vector3.one, Color.white), (fly.transform.localScale, text.color));
            // The next spawn of the same type hands back this very object.
            Assert.Same(fly, pool.Spawn<FlyScoreComponent>(CellType.SCORE_TEXT, ElementType.NONE, cell));
        }
    }
}
