/*
 * Drives the trooper screen: paging through the team's troopers, training skills with medals,
 * filling weapon slots from inventory and choosing the assigned trooper. OnRegister clears the top
 * bar, wires view and global listeners, fills the SelectedWeapons row from the item model's weapon
 * list, loads an inventory page and sets _page from the selected trooper before the first refresh.
 * Most handlers end in OnTrooperUpdated, which redraws details, medal count and the select
 * control, then dispatches ShowTrooper so the rotating model picks up the current selection.
 * OnRemove hides the model and removes the same listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Team;

namespace Assets.Scripts.Project.View.Trooper
{
	public class TrooperScreenMediator : EventMediator
	{
		/// <summary>
		/// Team list captured on register, and every page step indexes into it.
		/// </summary>
		List<PlayerTrooperVo> trooperVos;

		[Inject]
		public TrooperScreenView view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public ITrooperModel trooperModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public IInventoryModel inventoryModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }

		[Inject]
		public IBackendService backendService { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public IScreenModel screenModel { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		private TrooperPanelVo vo { get { return view.vo as TrooperPanelVo; } }

		public List<ItemVo> WeaponList;

		/// <summary>
		/// Index of the next SelectedWeapons entry that the weapon loop in OnRegister fills.
		/// </summary>
		private int _listNumber = 0;
		/// <summary>
		/// Index into trooperVos of the selected trooper, set on register and wrapped by the paging
		/// handlers.
		/// </summary>
		private int _page=1;
		/// <summary>
		/// Inventory page, each page holding 9 slots; it starts at 0 and OnWeaponTab resets it to
		/// 0.
		/// </summary>
		private int _listPage;

		public override void OnRegister()
		{

			// An empty element array hides every top bar element while this screen is open.
			dispatcher.Dispatch (GamePlayEvent.UpdatePlayerDetail,new TopBar.TopBarElements[]{ });


			view.dispatcher.AddListener(TrooperScreenEvent.Back, OnBack);
			view.dispatcher.AddListener(TrooperScreenEvent.WeaponTab, OnWeaponTab);
			view.dispatcher.AddListener(TrooperScreenEvent.RightPage, OnRightPage);
			view.dispatcher.AddListener(TrooperScreenEvent.LeftPage, OnLeftPage);
			view.dispatcher.AddListener(TrooperScreenEvent.Train, OnTrain);
			view.dispatcher.AddListener(TrooperScreenEvent.UpdateWeaponId, OnUpdateWeaponById);
			view.dispatcher.AddListener(TrooperScreenEvent.GunShop, OnGunShop);
			view.dispatcher.AddListener(TrooperScreenEvent.UpgradeInfo, OnUpgradeInfo);
			view.dispatcher.AddListener (TrooperScreenEvent.SellectTrooper, OnSellectTrooper);

			dispatcher.AddListener(GamePlayEvent.UpdateInventory, OnGiveItem);
			dispatcher.AddListener(GamePlayEvent.UpdateTrooperDetails, OnTrooperUpdated);

			WeaponList = itemModel.GetListByType (ItemType.Weapon);


            foreach (var item in WeaponList)
            {
				// The n-th weapon fills the n-th SelectedWeapons entry, so the view needs at least
				// as many entries as the weapon list has items.
				LobbyWeaponSkill weaponSkill = view.SelectedWeapons [_listNumber].GetComponent<LobbyWeaponSkill> ();

				Image image = view.SelectedWeapons [_listNumber].GetComponent<Image> ();
				Image thumbnail = view.SelectedWeapons [_listNumber].transform.GetChild (0).GetComponent<Image> ();
				thumbnail.sprite = item.Asset.Thumbnail;
                weaponSkill.SkillType = item.SkillType;

				// Blue, Green and Red map to SkillSprites 0, 1 and 2, and any other skill type
				// keeps the image's current sprite.
				if (weaponSkill.SkillType == SkillType.Blue) {
					image.sprite = view.SkillSprites [0];
				}
				if (weaponSkill.SkillType == SkillType.Green) {
					image.sprite = view.SkillSprites [1];
				}
				if (weaponSkill.SkillType == SkillType.Red) {
					image.sprite = view.SkillSprites [2];
				}
                weaponSkill.weaponKey = item.MetaKey ;
				_listNumber++;
            }

			view.SellectedTrooper.PlayerTrooper = teamModel.Selected;

			UpdateList (ItemType.Weapon);

			trooperVos = teamModel.List;
			// IndexOf gives -1 when Selected is not in the list; a right step then lands on 0 and
			// a left step wraps to the last index.
			_page = trooperVos.IndexOf (teamModel.Selected);

			// The argument is true only with two or more troopers.
			ShowLeftRigtButton (trooperVos.Count >= 2);
			ShowActiveSellectTrooper (gameModel.ShowActiveSellectTrooper);
			OnTrooperUpdated ();

			dispatcher.Dispatch (TrooperRotateEvent.ResetTrooperRotation);
		}

		void ShowLeftRigtButton(bool value){
			view.HideLeftRihtButtons (value);
		}

		void ShowActiveSellectTrooper(bool value){
			view.ActiveSellectTrooper (value);
		}

		void OnUpgradeInfo(IEvent payload){
			SkillValueType type = (SkillValueType)payload.data;

			string text;
			// At max level the "MaxTrooperUpgrade" text is used and ShowInfosButton gets false;
			// otherwise "TrooperUpgradeInfo" and true, both formatted with UpgradeAmount for that
			// skill.
			if (teamModel.Selected.GetSkillLevel (type) == teamModel.Selected.GetSkillMaxLevel (type)) {
				text = localizationService.GetText ("MaxTrooperUpgrade");
				text = string.Format (text, teamModel.Selected.UpgradeAmount (type));
				view.UpgradeText.text = text;
				view.ShowInfosButton (type, false);
			} else {
				text = localizationService.GetText ("TrooperUpgradeInfo");
				text = string.Format (text, teamModel.Selected.UpgradeAmount (type));
				view.UpgradeText.text = text;
				view.ShowInfosButton (type, true);
			}
		}

		void OnGunShop(){
			dispatcher.Dispatch(ScreenEvent.OpenPanel, new GunShopPanelVo());
		}

		void OnTrooperUpdated(){
			var medalBalance = walletModel.GetBalance (CurrencyType.Medal);

			view.SetTrooperDetails (teamModel.Selected);

			// The select control is enabled unless the selected trooper is already the
			// PlayerTrooper of an assigned entry, compared by reference.
			if (gameModel.ShowActiveSellectTrooper) {
				bool enabled = true;
				foreach (var item in teamModel.AssignedList) {
					if (item.PlayerTrooper == teamModel.Selected) {
						enabled = false;
						break;
					}
				}

				view.ActiveSellectTrooper (enabled);
			}

			view.DogtagText.text = medalBalance.ToString ();

			dispatcher.Dispatch (TrooperRotateEvent.ShowTrooper);
		}

		void OnUpdateWeaponById(IEvent payload){
			view.InventoryVo = inventoryModel.GetById (view.WeaponItemid);
		}

		void OnTrain(IEvent payload){
			SkillValueType type = (SkillValueType)payload.data;


			var medalBalance = walletModel.GetBalance (CurrencyType.Medal);
			var price = teamModel.Selected.UpgradeAmount (type);

			// Example: with 50 medals and a price of 30, a successful UpgradeSkillLevel withdraws
			// 30 and saves; with 20 medals only the "NeedMedal" text is shown and nothing changes.
			if (medalBalance >= price) {
				
				if (teamModel.Selected.UpgradeSkillLevel (type)) {
					dispatcher.Dispatch (AudioEvent.Play, "button");

					string text = localizationService.GetText ("TrooperUpgradeInfo");
					// UpgradeAmount is read again after the level rose, so the text shows the next
					// cost, while price keeps the amount charged.
					text = string.Format (text, teamModel.Selected.UpgradeAmount (type));
					view.UpgradeText.text = text;


					// The withdrawal follows a successful upgrade, so a false return from
					// UpgradeSkillLevel charges nothing.
					walletModel.Withdraw (new CurrencyVo (CurrencyType.Medal, price));
					dispatcher.Dispatch (ServerEvent.UpgradeTrooper, type);
					dispatcher.Dispatch (BaseGameEvent.SaveGame);
					OnTrooperUpdated ();

				} else {
					view.ShowInfosButton (type, false);

					string text = localizationService.GetText ("MaxTrooperUpgrade");
					text = string.Format (text, teamModel.Selected.UpgradeAmount (type));
					view.UpgradeText.text = text;
				}
			
			} else {

				string text = localizationService.GetText ("NeedMedal");
				text = string.Format (text, teamModel.Selected.UpgradeAmount (type));
				view.UpgradeText.text = text;
			}
		}

		void OnLeftPage(){
			dispatcher.Dispatch (AudioEvent.Play, "button");

			_page--;

			if (_page < 0) {
				_page = trooperVos.Count - 1;
			}

			// Landing on the trooper already selected steps again; for [A,B,C] with A selected at
			// index 0, the page wraps to 2 and selects C.
			if (teamModel.Selected == trooperVos [_page]) {
				OnLeftPage ();
			}

			teamModel.Selected = trooperVos [_page];

			dispatcher.Dispatch (TrooperRotateEvent.ResetTrooperRotation);
			OnTrooperUpdated ();

		}

		void OnRightPage(){
			dispatcher.Dispatch (AudioEvent.Play, "button");


			_page++;

			// Stepping past the last index wraps back to 0.
			if (_page > trooperVos.Count - 1) {
				_page = 0;
			}

			if (teamModel.Selected == trooperVos [_page]) {
				OnRightPage ();
			}

			teamModel.Selected = trooperVos [_page];

			dispatcher.Dispatch (TrooperRotateEvent.ResetTrooperRotation);
			OnTrooperUpdated ();
		}

		void OnGiveItem(IEvent payload){
			dispatcher.Dispatch (AudioEvent.Play, "giveItem");

			// Reloads the current inventory page so the new item shows up.
			UpdateList (ItemType.Weapon);

			OnTrooperUpdated ();
		}


		void OnWeaponTab(IEvent payload){
			dispatcher.Dispatch (AudioEvent.Play, "button");
			_listPage = 0;
			UpdateList (ItemType.Weapon);
		}

		private void UpdateList(ItemType type){
			view.ActiveType = type;

			List<string> keys = inventoryModel.GetItemKeys (type);

			// Fills 9 slots from key index _listPage * 9; with 12 keys on page 1, slots 0 to 2 get
			// keys 9 to 11 and slots 3 to 8 get an empty string.
			int j = 0;
			j += _listPage * 9;
			for (; j < 9 + _listPage * 9; j++) {
				view.SetSlot (j - _listPage * 9, keys.Count > j ? keys [j] : string.Empty);
			}
		}
		private void OnBack(IEvent payload)
		{
			// Only in select mode is the view's SellectedTrooper sent with ChangeTrooper before
			// leaving.
			if (gameModel.ShowActiveSellectTrooper) {
				dispatcher.Dispatch (TrooperEvent.ChangeTrooper, view.SellectedTrooper);

			}

			dispatcher.Dispatch (AudioEvent.Play, "button");
			dispatcher.Dispatch(GamePlayEvent.GoBackMission);
			// DisableTrooper hides the rotating model and reactivates the player details panel's
			// children.
			dispatcher.Dispatch (TrooperRotateEvent.DisableTrooper);

			dispatcher.Dispatch (ScreenEvent.ChangeScreen, "Back");
		}

		void OnSellectTrooper(IEvent payload){
			// The assignment is swapped before OnBack runs, so ChangeTrooper carries the newly
			// assigned entry fetched by key.
			teamModel.UnAssign (view.SellectedTrooper.PlayerTrooper.TrooperKey);
			teamModel.Assign (teamModel.Selected.TrooperKey);
			view.SellectedTrooper = teamModel.GetAssignedByKey (teamModel.Selected.TrooperKey);


			OnBack (null);
		}

		public override void OnRemove(){

			// If the screen model reports CoinShopScreen as current when this mediator is removed,
			// GoBackMission is dispatched as well.
			if (screenModel.Current == "CoinShopScreen") {
				dispatcher.Dispatch(GamePlayEvent.GoBackMission);
			}

			dispatcher.Dispatch (TrooperRotateEvent.DisableTrooper);

			view.dispatcher.RemoveListener(TrooperScreenEvent.Back, OnBack);
			view.dispatcher.RemoveListener(TrooperScreenEvent.WeaponTab, OnWeaponTab);
			view.dispatcher.RemoveListener(TrooperScreenEvent.RightPage, OnRightPage);
			view.dispatcher.RemoveListener(TrooperScreenEvent.LeftPage, OnLeftPage);
			view.dispatcher.RemoveListener(TrooperScreenEvent.Train, OnTrain);
			view.dispatcher.RemoveListener(TrooperScreenEvent.UpdateWeaponId, OnUpdateWeaponById);
			view.dispatcher.RemoveListener(TrooperScreenEvent.GunShop, OnGunShop);
			view.dispatcher.RemoveListener(TrooperScreenEvent.UpgradeInfo, OnUpgradeInfo);
			view.dispatcher.RemoveListener (TrooperScreenEvent.SellectTrooper, OnSellectTrooper);

			dispatcher.RemoveListener(GamePlayEvent.UpdateInventory, OnGiveItem);
			dispatcher.RemoveListener(GamePlayEvent.UpdateTrooperDetails, OnTrooperUpdated);
		}
	}
}
