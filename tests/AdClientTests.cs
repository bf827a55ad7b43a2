using System;
using System.Collections.Generic;
using VelneDor.Api;
using VelneDor.Platforms.iOS;
using Xunit;

namespace Tests
{
    // The iOS ad clients on the native stand-in (lib__Internal.so built from stubs/txad/txad.c).
    public class AdClientTests
    {
        // Refuses the line items that Refuse picks; by default it accepts all.
        class Filter : LineItemFilter
        {
            /// <summary>
            /// A field rather than a constructor argument, so the shared GlobalFilter can be
            /// re-pointed after it is installed and put back afterwards. Accept reads it on every
            /// call, so a change takes effect on the next load.
            /// </summary>
            public Func<LineItem, bool> Refuse = item => false;

            public override bool Accept(LineItem lineItem)
            {
                return !Refuse(lineItem);
            }
        }

        // DorneZoClient keeps a global filter for the whole process: this one accepts all except during its test.
        static readonly Filter GlobalFilter = new Filter();

        [Fact]
        public void DorneZoClient_InitGivesAStableUid_AndTheGlobalFilterSkipsRefusedLineItems()
        {
            // The uid must carry the "txad-uid-" prefix and come back the same on a second read.
            DorneZoClient.Instance.Init("app-test");
            string uid = DorneZoClient.Instance.GetUid();
            Assert.StartsWith("txad-uid-", uid);
            Assert.Equal(uid, DorneZoClient.Instance.GetUid());

            // The filter is installed before Refuse changes. The expected result below therefore
            // depends on the client asking Accept at load time, not when the filter is set.
            DorneZoClient.Instance.SetLineItemFilter(GlobalFilter);
            GlobalFilter.Refuse = item => item.GetNetwork() == Network.Pangle;
            try
            {
                var ad = new InterstitialClient("inter");
                LineItem loaded = null;
                ad.OnAdLoaded += (sender, e) => loaded = e.LineItem;
                ad.LoadAd();
                // Without the filter the same unit delivers inter_pangle_a, as the next test
                // shows. With Pangle refused, the load moves on to inter_gdt_b.
                Assert.Equal("inter_gdt_b", loaded.GetName());
                Assert.Equal(Network.Gdt, loaded.GetNetwork());
                ad.Destroy();
            }
            finally
            {
                // Restoring accept-all in finally keeps a failed assertion from leaving Pangle
                // refused for every later test in the process.
                GlobalFilter.Refuse = item => false;
            }
        }

        [Fact]
        public void Interstitial_LoadDeliversTheFirstLineItemByPriority()
        {
            var ad = new InterstitialClient("inter");
            LineItem loaded = null;
            ad.OnAdLoaded += (sender, e) => loaded = e.LineItem;
            ad.LoadAd();
            // With nothing refused, inter_pangle_a comes first, with eCPM 12.5. Once it has
            // loaded, IsReady is true and GetReadyLineItem hands back that same item.
            Assert.Equal("inter_pangle_a", loaded.GetName());
            Assert.Equal(12.5f, loaded.GetEcpm());
            Assert.True(ad.IsReady());
            Assert.Equal("inter_pangle_a", ad.GetReadyLineItem().GetName());
            ad.Destroy();
        }

        [Fact]
        public void Interstitial_FilterRefusingEveryLineItem_FailsWithCodeAndMessage()
        {
            var ad = new InterstitialClient("inter");
            // A per-client filter that refuses everything. The expected outcome is
            // OnAdFailedToLoad with code 204, no OnAdLoaded at all, and a client that is not
            // ready.
            ad.SetLineItemFilter(new Filter { Refuse = item => true });
            AdFailedToLoadEventArgs failed = null;
            bool loaded = false;
            ad.OnAdFailedToLoad += (sender, e) => failed = e;
            ad.OnAdLoaded += (sender, e) => loaded = true;
            ad.LoadAd();
            Assert.False(loaded);
            Assert.Equal(204, failed.Code);
            Assert.Contains("refused every line item", failed.Message);
            Assert.False(ad.IsReady());
            ad.Destroy();
        }

        [Fact]
        public void Interstitial_ShowRaisesItsEventsInOrder_ThenIsNotReady()
        {
            var ad = new InterstitialClient("inter");
            var events = new List<string>();
            ad.OnAdShown += (sender, e) => events.Add("shown " + e.LineItem.GetName());
            ad.OnVideoStarted += (sender, e) => events.Add("started");
            ad.OnVideoCompleted += (sender, e) => events.Add("completed");
            ad.OnAdClosed += (sender, e) => events.Add("closed");
            ad.LoadAd();
            // Show with a scene name raises shown (carrying inter_pangle_a), started, completed
            // and closed, in that order.
            ad.Show("scene-1");
            Assert.Equal(new[] { "shown inter_pangle_a", "started", "completed", "closed" }, events);
            Assert.False(ad.IsReady());
            // The shown ad is used up, so a second Show without a new load adds no event and the
            // count stays at 4.
            ad.Show();
            Assert.Equal(4, events.Count);
            ad.Destroy();
        }

        [Fact]
        public void Interstitial_DestroyEndsTheAd()
        {
            var ad = new InterstitialClient("inter");
            int loads = 0;
            ad.OnAdLoaded += (sender, e) => loads++;
            ad.LoadAd();
            ad.Destroy();
            Assert.False(ad.IsReady());
            // After Destroy, a new LoadAd raises nothing, so loads stays at the 1 from before
            // Destroy.
            ad.LoadAd();
            Assert.Equal(1, loads);
        }

        /// <summary>
        /// Kept out of line so the disposed client's only reference dies with this frame. Once it
        /// returns, nothing reaches the object and GC.Collect can reclaim it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void DisposeOne() { new InterstitialClient("inter").Dispose(); }

        [Fact]
        public void Interstitial_DisposedClientLeavesALaterClientWorking()
        {
            DisposeOne();
            var ad = new InterstitialClient("inter");
            int loads = 0;
            ad.OnAdLoaded += (sender, e) => loads++;
            // Collecting and waiting for finalizers makes any finalization of the disposed client
            // happen after ad exists. The test expects ad to load exactly once anyway.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            ad.LoadAd();
            Assert.Equal(1, loads);
            ad.Destroy();

            // A second Dispose must not free the handle that a later client now holds.
            var first = new InterstitialClient("inter");
            // The first Dispose happens before later exists and the second after it. loads reaches
            // 2 only if later still loads after that repeated Dispose.
            first.Dispose();
            var later = new InterstitialClient("inter");
            later.OnAdLoaded += (sender, e) => loads++;
            first.Dispose();
            later.LoadAd();
            Assert.Equal(2, loads);
            // The same pattern is repeated for MixView, MixFullScreen and RewardedVideo. Each
            // later client adds one load, so the count goes 3, 4, 5.
            var view = new MixViewClient("mixview");
            view.Dispose();
            var laterView = new MixViewClient("mixview");
            laterView.OnAdLoaded += (sender, e) => loads++;
            view.Dispose();
            laterView.LoadAd();
            Assert.Equal(3, loads);
            var full = new MixFullScreenClient("mixfull");
            full.Dispose();
            var laterFull = new MixFullScreenClient("mixfull");
            laterFull.OnAdLoaded += (sender, e) => loads++;
            full.Dispose();
            laterFull.LoadAd();
            Assert.Equal(4, loads);
            var video = new RewardedVideoClient("reward");
            video.Dispose();
            var laterVideo = new RewardedVideoClient("reward");
            laterVideo.OnAdLoaded += (sender, e) => loads++;
            video.Dispose();
            laterVideo.LoadAd();
            Assert.Equal(5, loads);
        }

        [Fact]
        public void RewardedVideo_ShowRewardsTheUnitsRewardBeforeClosing()
        {
            var ad = new RewardedVideoClient("reward");
            var events = new List<string>();
            ad.OnAdShown += (sender, e) => events.Add("shown");
            ad.OnVideoStarted += (sender, e) => events.Add("started");
            ad.OnVideoCompleted += (sender, e) => events.Add("completed");
            ad.OnRewarded += (sender, e) => events.Add("rewarded " + e.LineItem.GetName() + " "
                + e.RewardItem.GetRewardType() + " " + e.RewardItem.GetAmount());
            ad.OnAdClosed += (sender, e) => events.Add("closed");
            ad.LoadAd();
            ad.Show();
            // The reward arrives after completed and before closed. It carries the delivered line
            // item reward_kuaishou_a and the unit's reward, coin 10, which GetRewardItem still
            // reports after the show.
            Assert.Equal(new[] { "shown", "started", "completed", "rewarded reward_kuaishou_a coin 10", "closed" }, events);
            Assert.Equal("coin", ad.GetRewardItem().GetRewardType());
            Assert.Equal(10, ad.GetRewardItem().GetAmount());
            ad.Destroy();
        }

        [Fact]
        public void MixView_ShowPresents_HideDismisses()
        {
            var ad = new MixViewClient("mixview");
            var events = new List<string>();
            ad.OnAdLoaded += (sender, e) => events.Add("loaded " + e.LineItem.GetName());
            ad.OnAdShown += (sender, e) => events.Add("shown");
            ad.OnAdClosed += (sender, e) => events.Add("closed");
            // These position, size and layout calls come before the load. The test checks only the
            // events that follow, so the calls must not keep the load or show from happening.
            ad.SetPosition(AdPosition.Bottom);
            ad.SetPosition(10, 20);
            ad.SetPositionRelative(AdPosition.TopLeft, 5, 5);
            ad.SetBannerAdSize(BannerAdSize.Banner320x50);
            ad.SetExpressAdSize(320, 50);
            ad.SetNativeAdLayout(new NativeAdLayout("mix_layout") { Title = true, CallToAction = true, MediaView = true });
            ad.LoadAd();
            ad.Show();
            Assert.Equal(new[] { "loaded mixview_admob_a", "shown" }, events);
            // After Show the view counts as presented, not ready.
            Assert.False(ad.IsReady());
            ad.Hide();
            // A second Hide on an already hidden view raises no second closed.
            ad.Hide();
            Assert.Equal(new[] { "loaded mixview_admob_a", "shown", "closed" }, events);
            ad.Destroy();
        }

        [Fact]
        public void MixFullScreen_ShowRewardsThenCloses()
        {
            var ad = new MixFullScreenClient("mixfull");
            var events = new List<string>();
            ad.OnRewarded += (sender, e) => events.Add(e.RewardItem.GetRewardType() + " " + e.RewardItem.GetAmount());
            ad.OnAdClosed += (sender, e) => events.Add("closed " + e.LineItem.GetName());
            ad.LoadAd();
            ad.Show();
            // The reward, gem 5, comes before closed, and closed carries the delivered line item
            // mixfull_gdt_a.
            Assert.Equal(new[] { "gem 5", "closed mixfull_gdt_a" }, events);
            ad.Destroy();
        }

        [Fact]
        public void Splash_StaysANoOp()
        {
            var ad = new SplashClient("splash");
            int raised = 0;
            ad.OnAdLoaded += (sender, e) => raised++;
            ad.OnAdShown += (sender, e) => raised++;
            ad.OnAdClosed += (sender, e) => raised++;
            ad.OnAdFailedToLoad += (sender, e) => raised++;
            ad.LoadAd();
            ad.Show(SplashOrientation.Portrait);
            Assert.False(ad.IsReady());
            // Splash raises none of its four events on load or show, and it never becomes ready.
            Assert.Equal(0, raised);
            ad.Destroy();
        }

        [Fact]
        public void LoadModes_EachNativeIdGivesItsMode()
        {
            var interstitial = new InterstitialClient("inter");
            var mixView = new MixViewClient("mixview");
            var mixFullScreen = new MixFullScreenClient("mixfull");
            var rewarded = new RewardedVideoClient("reward");
            interstitial.LoadAd();
            mixView.LoadAd();
            mixFullScreen.LoadAd();
            rewarded.LoadAd();
            // Each unit name maps to its own load mode: inter Serial, mixview Parallel, mixfull
            // Shuffle, reward AutoLoad. All four load first so that GetReadyLineItem has an item
            // to walk from to its ad unit.
            Assert.Equal(LoadMode.Mode.Serial, interstitial.GetReadyLineItem().GetAdUnit().GetLoadMode().GetMode());
            Assert.Equal(LoadMode.Mode.Parallel, mixView.GetReadyLineItem().GetAdUnit().GetLoadMode().GetMode());
            Assert.Equal(LoadMode.Mode.Shuffle, mixFullScreen.GetReadyLineItem().GetAdUnit().GetLoadMode().GetMode());
            Assert.Equal(LoadMode.Mode.AutoLoad, rewarded.GetReadyLineItem().GetAdUnit().GetLoadMode().GetMode());
            interstitial.Destroy();
            mixView.Destroy();
            mixFullScreen.Destroy();
            rewarded.Destroy();
        }

        [Fact]
        public void LineItem_ReachesItsAdUnit_AndThroughItTheUnitsConfiguration()
        {
            var ad = new RewardedVideoClient("reward");
            ad.LoadAd();
            LineItem lineItem = ad.GetReadyLineItem();
            // The ready line item's server extras must hold exactly slot=reward and floor=18.
            Assert.Equal(new Dictionary<string, string> { { "slot", "reward" }, { "floor", "18" } }, lineItem.GetServerExtras());

            AdUnit unit = lineItem.GetAdUnit();
            Assert.Equal("rewarded_main", unit.GetName());
            Assert.Equal(AdType.RewardedVideo, unit.GetAdType());
            Assert.Equal(1.5f, unit.GetLoadMode().GetAutoLoadConfig().GetDelayFactor());
            Assert.Equal("appstore", unit.GetSegment().GetChannel());
            Assert.Equal("coin", unit.GetRewardItem().GetRewardType());

            List<LineItem> waterfall = unit.GetLineItems();
            // The unit's own list of line items, in order: reward_mintegral_b, then
            // reward_kuaishou_a.
            Assert.Equal(new[] { "reward_mintegral_b", "reward_kuaishou_a" }, waterfall.ConvertAll(item => item.GetName()));
            // The first entry carries a secondary line item on Sigmob, with ad unit id
            // sigmob-7701.
            SecondaryLineItem secondary = waterfall[0].GetSecondaryLineItem();
            Assert.Equal(Network.Sigmob, secondary.GetNetwork());
            Assert.Equal("sigmob-7701", secondary.GetAdUnitId());
            ad.Destroy();
        }

        [Fact]
        public void ScreenUtil_ReportsAPortraitPhone()
        {
            // The singleton screen reader reports a portrait phone, not a tablet.
            Assert.True(ScreenUtilClient.Instance.IsPortrait());
            Assert.False(ScreenUtilClient.Instance.IsTablet());
        }
    }
}
