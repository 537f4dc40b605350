/*
 * Starts the network connection service and sets the default language. It registers a Unity
 * rewarded zone and an AdMob interstitial zone with the ad service. The command then stays
 * retained until the first NetConnectionEvent.StatusChanged arrives, and its handler stops
 * listening and releases it.
 */
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Adapters;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.NetConnection;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class CheckConnectionCommand : EventCommand
	{
		[Inject]
		public INetConnectionService netConnectionService { get; set; }
		[Inject]
		public IAdService adService { get; set; }
		[Inject]
		public ILocalizationService localizationService { get; set; }

		public override void Execute()
		{
			netConnectionService.Init(false);

			localizationService.SetLanguageByCode(localizationService.GetDefaultLanguageCode());

			var entryList = new List<AdEntry>();
			entryList.Add(new AdEntry()
			{
				Adapter = new UnityRewarded()
				{
					Duration = 1,
					RewardAmount = 1,
					GameId = "YOUR_UNITY_ADS_GAME_ID",
					ZoneId = "rewardedVideo"
				},
				Zone = "Rewarded"
			});

			entryList.Add(new AdEntry()
			{
				Adapter = new AdMobInterstitial()
				{
					RewardAmount = 0,
					ZoneId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID",
					Duration = 2
				},
				Zone = "Intersititial"
			});

			adService.Init(entryList);

			dispatcher.AddListener(NetConnectionEvent.StatusChanged, OnNetConnectionEvent);

			// Retain keeps the command from finishing when Execute returns, so whatever follows it
			// waits for a connection status.
			Retain();
		}

		private void OnNetConnectionEvent(IEvent payload)
		{
			// Removing the listener before Release means later status changes do not release the
			// command a second time.
			dispatcher.RemoveListener(NetConnectionEvent.StatusChanged, OnNetConnectionEvent);
			Release();
		}
	}
}
