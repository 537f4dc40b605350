// Tests of the ad job: SuperAdService shows through its adapters, reports the close with the zone
// and the reward, and holds Counter shows back until their count.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Adapters;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests.Service
{
    public class AdServiceTests
    {
        // Binds the ad service as MainContext does.
        private class AdContext : MVCSContext
        {
            public AdContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                injectionBinder.Bind<IAdService>().To<SuperAdService>().ToSingleton().CrossContext();
            }
        }

        private static AdContext Start()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "ad-tests-" + Guid.NewGuid().ToString("N")));
            return new AdContext(new GameObject("Main").AddComponent<ContextView>());
        }

        // The entries InitUserDataCommand gives, the interstitial held back to every third request.
        private static List<AdEntry> Entries()
        {
            return new List<AdEntry>
            {
                new AdEntry
                {
                    Adapter = new UnityRewarded { Duration = 1, RewardAmount = 1, GameId = "GAME", ZoneId = "rewardedVideo" },
                    Zone = "Rewarded"
                },
                new AdEntry
                {
                    Adapter = new AdMobInterstitial { RewardAmount = 0, ZoneId = "UNIT", Duration = 2, Count = 3 },
                    Zone = "Intersititial"
                }
            };
        }

        [Fact]
        public void NowShowReportsAdClosedWithTheZoneAndReward()
        {
            var context = Start();
            var adService = context.injectionBinder.GetInstance<IAdService>();
            adService.Init(Entries());

            var closed = new List<object>();
            Assert.True(adService.Show("Rewarded", AdShowType.Now));
            // Listeners are added after Show, as the mediators do.
            context.dispatcher.AddListener(AdEvent.AdClosed, (IEvent e) => closed.Add(e.data));

            // Time stands still while the ad plays, as the HUD pauses the game for it.
            Time.timeScale = 0f;
            for (var i = 0; i < 5; i++)
            {
                Engine.Step();
            }
            Time.timeScale = 1f;

            Assert.Equal(new List<object> { "Rewarded" }, closed);
            Assert.Equal(1, adService.CurrentRewardAmount);

            // The adapter has its next ad ready.
            Assert.True(adService.Show("Rewarded", AdShowType.Now));
        }

        [Fact]
        public void CounterShowIsRefusedBeforeItsCount()
        {
            var context = Start();
            var adService = context.injectionBinder.GetInstance<IAdService>();
            adService.Init(Entries());

            var closed = new List<object>();
            context.dispatcher.AddListener(AdEvent.AdClosed, (IEvent e) => closed.Add(e.data));

            Assert.False(adService.Show("Intersititial", AdShowType.Counter));
            Assert.False(adService.Show("Intersititial", AdShowType.Counter));
            Engine.Step();
            Assert.Empty(closed);

            Assert.True(adService.Show("Intersititial", AdShowType.Counter));
            Engine.Step();
            Assert.Equal(new List<object> { "Intersititial" }, closed);
            Assert.Equal(0, adService.CurrentRewardAmount);

            // The count starts over after a show.
            Assert.False(adService.Show("Intersititial", AdShowType.Counter));
        }

        [Fact]
        public void TimerShowWaitsForTheAdaptersDuration()
        {
            var context = Start();
            var adService = context.injectionBinder.GetInstance<IAdService>();
            adService.Init(Entries());

            Assert.False(adService.Show("Intersititial", AdShowType.Timer));

            // Two seconds of frames.
            for (var i = 0; i < 121; i++)
            {
                Engine.Step();
            }
            Assert.True(adService.Show("Intersititial", AdShowType.Timer));
            Engine.Step();
            Assert.False(adService.Show("Intersititial", AdShowType.Timer));
        }
    }
}
