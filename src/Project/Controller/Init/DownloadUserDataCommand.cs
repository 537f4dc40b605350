/*
 * Requests the player's data from the backend with a GET on the "init" command and keeps the
 * command retained until the reply comes back. A successful reply resets and fills the player,
 * item, mission, trooper, purchase and wallet models. The callback then applies the saved quality
 * level, dispatches SystemEvent.InitGame and releases the command.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class DownloadUserDataCommand : EventCommand
	{
		[Inject]
		public IMissionModel missionModel { get; set; }

		[Inject]
		public ITrooperModel trooperModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }

		[Inject]
		public IInventoryModel inventoryModel { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }

		[Inject]
		public IBackendService backendService { get; set; }

		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		public override void Execute()
		{
			LoadUserData();

			Retain();
		}

		private void LoadUserData()
		{
			var vo = new RequestVo();
			vo.SetData(string.Empty);
			vo.Command = "init";
			vo.Type = RequestType.GET.ToString();
			vo.Callback += OnUserDataLoaded;
			backendService.Request(vo);
		}

		private void OnUserDataLoaded(RequestVo vo)
		{
			// A failed response stops here, so the models keep their previous data and InitGame is
			// not dispatched.
			if (!vo.Response.success)
			{
				return;
			}

			Debug.Log("-RESPONSED-: OnUserDataLoaded response json: " + JsonConvert.SerializeObject(vo.Response));

			var mainResponse = vo.Response.GetData<InitVo>();

			// Each model is reset before it loads, so the reply replaces its data instead of
			// adding to it.
			playerModel.Reset();
			playerModel.Load(mainResponse.XpData, mainResponse.ScoreData, mainResponse.SettingsData);

			itemModel.Reset();
			itemModel.Load(mainResponse.ItemData);

			missionModel.Reset();
			missionModel.Load(mainResponse.MissionData);

			trooperModel.Reset();
			trooperModel.Load(mainResponse.TrooperData);

			// This second playerModel.Load overload takes the user data and runs after the XP,
			// score and settings load above.
			playerModel.Load(mainResponse.UserData);

			purchaseModel.Load(mainResponse.PurchaseData);

			// walletModel.Load takes nothing from the reply, so the wallet is not filled from the
			// backend response.
			walletModel.Reset();
			walletModel.Load();

			// The quality level comes from the settings that were just loaded into playerModel.
			QualitySettings.SetQualityLevel(playerModel.Settings.Quality);

			dispatcher.Dispatch(SystemEvent.InitGame);

			Release();
		}

	}
}
