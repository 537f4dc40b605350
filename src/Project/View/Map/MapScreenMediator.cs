/*
 * Runs the in-game map screen, which pauses play. On register it fills the top bar with coin and
 * settings, lists the current level's quests, switches on the map camera and shows its render
 * texture, sets the grenade price and sets the timescale to 0. Grenades bought here are paid from
 * the wallet at once but only delivered when the player resumes. Restart and settings leave for
 * other screens, and removal clears the top bar and switches the map camera off.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

using System.Collections;

namespace Assets.Scripts.Project.View.Map
{
	public class MapScreenMediator : EventMediator
	{
		[Inject]
		public MapScreenView view { set; get; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IPurchaseModel purchaseModel { get; set; }
		
		/// <summary>
		/// Grenades bought since the last resume, kept over a visit to the settings and delivered
		/// on resume.
		/// </summary>
		private static int _boughtGrenadeCount;

		public override void OnRegister()
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[]
			{
				TopBarElements.Coin,
				TopBarElements.Settings
			});

			view.dispatcher.AddListener(MapScreenEvent.Back, OnResume);
			view.dispatcher.AddListener(MapScreenEvent.Restart, OnRestart);
			view.dispatcher.AddListener(MapScreenEvent.Setting, OnSetting);
			view.dispatcher.AddListener(MapScreenEvent.BuyGrenade, OnBuyGrenade);
			
			view.FillObjectives(missionModel.CurrentLevel.QuestList);

			dispatcher.Dispatch(GamePlayEvent.SetMapCamera, true);
			
			view.MapImage.texture = MapCamera.RTexture;

			// Level Id 1000 gets no grenade option.
			if (missionModel.CurrentLevel.Id == 1000)
			{
				view.Grenade.SetActive(false);
			}

			if (purchaseModel.GrenadePrice != null)
			{
				view.GrenadePrice = purchaseModel.GrenadePrice.Amount;
			}
			else
			{
				// Without a configured price the view shows 0, and OnBuyGrenade refuses to sell.
				view.GrenadePrice = 0;
			}

			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
		}

		private void OnRestart(IEvent payload)
		{
			// Timescale goes back to 1 first; otherwise the scaled WaitForSeconds in TryAgainInner
			// would never finish.
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
			// The coroutine runs on the context view's MonoBehaviour, so it outlives this mediator
			// once the screen changes.
			contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
		}
		
		private IEnumerator TryAgainInner()
		{
			yield return new WaitForSeconds(0.3f);
			dispatcher.Dispatch(GamePlayEvent.TryAgain);
		}

		private void OnBuyGrenade(IEvent payload)
		{
			if (this.purchaseModel.GrenadePrice == null)
			{
				return;
			}

			if (teamModel.Captain == null)
			{
				Debug.LogWarning("Your troopers need to be activated to buy grenade.");
				return;
			}

			// Withdraw reports whether the balance covered the price, and only then does the
			// purchase count.
			bool isSuccess = walletModel.Withdraw(this.purchaseModel.GrenadePrice);

			if (!isSuccess)
			{
				Debug.LogWarning("You don't have enough " + this.purchaseModel.GrenadePrice.Type + " to buy grenade. You have " + walletModel.GetBalance(this.purchaseModel.GrenadePrice.Type));
				return;
			}

			dispatcher.Dispatch(BaseGameEvent.SaveGame);

			// Two purchases show "2", and resume delivers one collectible batch with Count 2.
			_boughtGrenadeCount++;

			view.GrenadeCount.text = _boughtGrenadeCount.ToString();

			// The server is told of each grenade singly, while delivery is batched on resume.
			dispatcher.Dispatch(ServerEvent.BuyGrenade, 1);
		}

		private void OnResume(IEvent payload)
		{
			dispatcher.Dispatch(GamePlayEvent.Resume);
			
			if (_boughtGrenadeCount > 0)
			{
				dispatcher.Dispatch(GamePlayEvent.SendCollectibleForPachute, new CollectItemData
				{
					Count = _boughtGrenadeCount,
					Type = CollectibleType.Grenade,
				});
				// Reset after delivery so the same grenades are not sent twice.
				_boughtGrenadeCount = 0;
			}
		}

		private void OnSetting(IEvent payload)
		{
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "SettingsScreen");
		}

		public override void OnRemove()
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[] { });
			
			view.dispatcher.RemoveListener(MapScreenEvent.Back, OnResume);
			view.dispatcher.RemoveListener(MapScreenEvent.Restart, OnRestart);
			view.dispatcher.RemoveListener(MapScreenEvent.Setting, OnSetting);
			view.dispatcher.RemoveListener(MapScreenEvent.BuyGrenade, OnBuyGrenade);

			dispatcher.Dispatch(GamePlayEvent.SetMapCamera, false);
		}
	}
}
