/*
 * Finishes start-up, but only from its third execution on; a static counter makes the first two
 * calls return at once. On later calls it empties the inventory, wallet, team and result models,
 * then reloads the inventory. A new user gets starting currency, eight troopers and zero results
 * for levels 1 to 9, followed by a SaveGame dispatch; a returning user's wallet is loaded instead.
 * It then sets the current level, loads the team and results, sets up ads and loads the lobby one
 * second later.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Adapters;
using Assets.Scripts.Service.Ad.Interfaces;
using strange.extensions.context.api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class InitUserDataCommand : strange.extensions.command.impl.EventCommand
	{
		/// <summary>
		/// The counter is static, so every instance shares it and nothing resets it; every call
		/// from the third on runs the full set-up.
		/// </summary>
		private static int _callCount;

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public ISceneModel sceneModel { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }

		[Inject]
		public ITrooperModel trooperModel { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }

		[Inject]
		public IInventoryModel inventoryModel { get; set; }

		[Inject]
		public IResultModel resultModel { get; set; }

		[Inject]
		public IAdService adService { get; set; }

		public override void Execute()
		{
			_callCount++;

			// For example, calls one and two see counts 1 and 2 and return, while call three sees
			// 3 and continues.
			if (_callCount < 3)
			{
				return;
			}

			// The models start empty, so a restart loads the save again instead of adding to it.
			inventoryModel.Reset();
			walletModel.Reset();
			teamModel.Reset();
			resultModel.Reset();

			inventoryModel.Load();

			if (playerModel.IsNewUser)
			{
				// These amounts are added only on the new-user path; a returning user's balances
				// come from walletModel.Load instead.
				walletModel.Add(CurrencyType.Bullet, 2000);
				walletModel.Add(CurrencyType.Coin, 100000);
				walletModel.Add(CurrencyType.Grenade, 1);
				walletModel.Add(CurrencyType.Medal, 200);

				teamModel.Add(trooperModel.GetByKey("char01"));
				teamModel.Add(trooperModel.GetByKey("char02"));
				teamModel.Add(trooperModel.GetByKey("char03"));
				teamModel.Add(trooperModel.GetByKey("char04"));
				teamModel.Add(trooperModel.GetByKey("char05"));
				teamModel.Add(trooperModel.GetByKey("char06"));
				teamModel.Add(trooperModel.GetByKey("char07"));
				teamModel.Add(trooperModel.GetByKey("char08"));

				resultModel.Add(missionModel.GetLevelById(1), 0);
				resultModel.Add(missionModel.GetLevelById(2), 0);
				resultModel.Add(missionModel.GetLevelById(3), 0);
				resultModel.Add(missionModel.GetLevelById(4), 0);
				resultModel.Add(missionModel.GetLevelById(5), 0);
				resultModel.Add(missionModel.GetLevelById(6), 0);
				resultModel.Add(missionModel.GetLevelById(7), 0);
				resultModel.Add(missionModel.GetLevelById(8), 0);
				resultModel.Add(missionModel.GetLevelById(9), 0);

				dispatcher.Dispatch(BaseGameEvent.SaveGame);
			}
			else
			{
				walletModel.Load();
			}

			// The current level is set on both paths, from the last level id stored in
			// playerModel.Player.
			missionModel.SetCurrentLevelById(playerModel.Player.LastLevelId);
			teamModel.Load();
			resultModel.Load();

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
			// The rewarded zone is always registered, but the interstitial zone is added only when
			// the player has not removed ads.
			if (!playerModel.Settings.RemoveAds)
			{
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
			}

			adService.Init(entryList);

			// The command is not a MonoBehaviour, so the coroutine runs on the ContextView
			// component of the context view.
			var behaviour = contextView.GetComponent<strange.extensions.context.impl.ContextView>();
			behaviour.StartCoroutine(StartGame());
		}

		/// <summary>
		/// WaitForSeconds counts scaled time, so if Time.timeScale is 0 the lobby never loads.
		/// </summary>
		private IEnumerator StartGame()
		{
			yield return new WaitForSeconds(1f);
			sceneModel.LoadScene("lobby", SceneLayer.Background);
		}
	}
}
