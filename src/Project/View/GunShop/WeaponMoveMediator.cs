/*
 * Fills the gun shop's weapon grid for the selected trooper and handles buying and equipping
 * weapons. OnRegister binds every weapon in the catalog to one image in view.WeaponsImage.
 * SetItemInSlots then orders the items and moves each image onto a slot in view.WeaponSlots. A
 * purchase runs in two steps: OnBuy asks for confirmation and sends the request to the server, and
 * the answer comes back as SuccessfullyBought or BuyError. Between those steps the pending item,
 * its image and its price are kept in the three _bought fields. Equipping marks an unused
 * inventory entry as used, frees the trooper's previous entry and closes the shop.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.Events;

namespace Assets.Scripts.Project.View.GunShop
{
    public class WeaponMoveMediator : EventMediator
    {
        [Inject] public WeaponMove view { get; set; }
        [Inject] public IItemModel itemModel { get; set; }
        [Inject] public IInventoryModel inventoryModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IPlayerModel playerModel { get; set; }
        [Inject] public IWalletModel walletModel { get; set; }
        [Inject] public IScreenModel screenModel { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
 
        /// <summary>
        /// Unused weapons the player owns, as items. SetItemInSlots removes each one from here as
        /// it places it.
        /// </summary>
        private List<ItemVo> Inventory;
        /// <summary>
        /// Weapon catalog items. SetItemInSlots reduces this to the items not yet placed, so an
        /// owned weapon is not shown a second time among the unowned ones.
        /// </summary>
        private List<ItemVo> Items;
        /// <summary>
        /// Display order built by SetItemInSlots; the item at position n goes to WeaponSlots[n].
        /// </summary>
        private List<ItemVo> ShowList;
        /// <summary>
        /// Scratch list that is iterated while Inventory and Items shrink. The value set in
        /// OnRegister is replaced before it is ever read.
        /// </summary>
        private List<ItemVo> TempList;

        /// <summary>
        /// Image index in OnRegister's catalog loop, then reset and reused as the slot index in
        /// SetItemInSlots.
        /// </summary>
        private int _listNumber;

        /// <summary>
        /// Set by OnConfirm in OnBuy and cleared by OnSuccessfullyBought or OnBuyError; together
        /// they describe the one purchase awaiting a server answer.
        /// </summary>
        private ShopItemView _boughtView;
        private ItemVo _boughItem;
        private CurrencyVo _boughtCurrency;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(ShopEvent.Buy, OnBuy);
            view.dispatcher.AddListener(ShopEvent.Equip, OnEquipClick);
            dispatcher.AddListener(ServerEvent.SuccessfullyBought, OnSuccessfullyBought);
            dispatcher.AddListener(ServerEvent.BuyError, OnBuyError);

            ShowList = new List<ItemVo>();
            TempList = inventoryModel.GetAllUnused();
            Items = itemModel.GetListByType(ItemType.Weapon).CopyList();
            view.PlayerTrooper = teamModel.Selected;
            // The selected trooper's weapon inventory entry must exist here, and again in
            // SetItemInSlots, which reads its Item.
            view.CurrentWeaponMetaKey = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId).ItemKey;

            // Images are assigned in catalog order, so WeaponsImage needs at least as many entries
            // as there are weapon items. A weapon whose unlock level is above the player's level
            // is flagged as locked, and SetItemInSlots later darkens it.
            foreach (ItemVo itemVo in Items)
            {
                ShopItemView itemView = view.WeaponsImage[_listNumber].GetComponent<ShopItemView>();
                view.WeaponsImage[_listNumber].GetComponent<Image>().sprite = itemVo.Asset.Thumbnail;
                itemView.MetaKey = itemVo.MetaKey;
                itemView.Name = itemVo.Asset.Name;
                itemView.Damage = itemVo.Damage.ToString();
                itemView.Range = itemVo.Range.ToString();
                itemView.AttackSpeed = itemVo.AttackSpeed.ToString();
                itemView.Price = itemVo.Coin.ToString();
                itemView.InventoryCount = inventoryModel.GetUnusedCountByKey(itemVo.MetaKey);
                if (itemVo.UnlockLevel > playerModel.Player.Level)
                {
                    itemView.IsLocked = true;
                }
                _listNumber++;
            }
	        // Reset so that SetItemInSlots counts slots from 0.
	        _listNumber = 0;
            
            Inventory = inventoryModel.GetAllUnused(ItemType.Weapon);
            SetItemInSlots();

            view.Init();
        }

        /// <summary>
        /// First step of the buy flow. The price comes from the catalog item for the clicked
        /// image's meta key and is checked against the coin balance; nothing is withdrawn here.
        /// With enough coins the trooper is hidden and a confirm panel opens; otherwise
        /// WalletEvent.NotEnough is sent for coins.
        /// </summary>
        private void OnBuy(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");
            bool condition = false;
            ShopItemView itemView = (ShopItemView) payload.data;
            ItemVo itemVo = itemModel.GetByKey(itemView.MetaKey);
            CurrencyVo currency = new CurrencyVo { Amount = itemVo.Coin, Type = CurrencyType.Coin };
            if (walletModel.HasEnough(currency))
            {
                condition = true;
            }

            if (condition)
            {
                dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);

                string desc = localizationService.GetText("BuyItemDescription");
                // The localized text is used as a format string with the coin price as argument 0.
                desc = string.Format(desc, itemVo.Coin);

                ConfirmPanelVo vo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Title = "Buy Item",
                    Description = desc,
                    ButtonLabel = "Ok",
                    CancelButtonLabel = "Cancel",
                    OnCancel = delegate ()
                    {
                        // Cancelling brings the trooper back. No state was changed, so there is
                        // nothing else to undo.
                        dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
                        dispatcher.Dispatch(AudioEvent.Play, "button");
                    },
                    OnConfirm = delegate() 
                    {
                        // The purchase is stored only on confirm, so a cancelled panel leaves no
                        // pending state for the server events to act on.
                        _boughtView = itemView;
                        _boughItem = itemVo;
                        _boughtCurrency = currency;
                        dispatcher.Dispatch(ServerEvent.BuyItem, itemVo.MetaKey);
                    }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
            }
            else
            {
                dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Coin);
            }
        }

        /// <summary>
        /// The server rejected the purchase: the trooper is shown again and the pending purchase is
        /// dropped without touching the wallet.
        /// </summary>
        private void OnBuyError()
        {
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            dispatcher.Dispatch(AudioEvent.Play, "damage");
            _boughItem = null;
            _boughtView = null;
            _boughtCurrency = null;
        }

        /// <summary>
        /// Completes the pending purchase stored by OnConfirm and expects those fields to be set.
        /// The image's owned count is refreshed from the inventory model. Coins are withdrawn only
        /// here, after the server confirmed, and then the game is saved.
        /// </summary>
        private void OnSuccessfullyBought()
        {
            ShopItemView itemView = _boughtView;
            ItemVo itemVo = _boughItem;
            CurrencyVo currency = _boughtCurrency;

            itemView.InventoryCount = inventoryModel.GetUnusedCountByKey(itemVo.MetaKey);
            view.UpdateSlots();
            walletModel.Withdraw(currency);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            dispatcher.Dispatch(AudioEvent.Play, "chest");
            _boughItem = null;
            _boughtView = null;
            _boughtCurrency = null;
        }

        /// <summary>
        /// Equips the first unused inventory entry with the selected weapon's key. If the key has
        /// no entries, the method returns and the shop stays open. If every entry is already used,
        /// the inventory view is refreshed and the shop closes with nothing changed.
        /// </summary>
        private void OnEquipClick()
        {
            List<InventoryVo> inventoryVoList = inventoryModel.GetByKey(view.SelectedWeapon.MetaKey);

            if (inventoryVoList == null)
            {
                return;
            }

            foreach (var inventoryVo in inventoryVoList)
            {
                if (!inventoryVo.IsUsed)
                {
                    OnGiveItem(inventoryVo.Id);
                    return;
                }
            }

            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
            dispatcher.Dispatch(GamePlayEvent.CloseGunShop);
        }

        /// <summary>
        /// Swaps the trooper's weapon to the given entry. Picking the entry already equipped
        /// returns at once and leaves the shop open. The used flags change before the count is
        /// read, so the selected image's unused count already leaves out the copy just equipped.
        /// </summary>
        private void OnGiveItem(int inventoryId)
        {
            InventoryVo inventoryVo = inventoryModel.GetById(inventoryId);
            InventoryVo trooperInventoryVo = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId);
            if (inventoryVo == trooperInventoryVo)
            {
                return;
            }
            // A trooper with no weapon entry has nothing to free.
            if (trooperInventoryVo != null)
            {
                trooperInventoryVo.IsUsed = false;
            }
            inventoryVo.IsUsed = true;
            teamModel.Selected.WeaponInventoryId = inventoryId;

            ItemVo itemVo = inventoryVo.Item;

            view.SelectedWeapon.InventoryCount = inventoryModel.GetUnusedCountByKey(itemVo.MetaKey);
            dispatcher.Dispatch(GamePlayEvent.CloseGunShop);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(ServerEvent.EquipItem);
            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
        }

        /// <summary>
        /// Builds ShowList and places the images. The order is: the equipped weapon first, then
        /// owned unused weapons of the trooper's skill type, then owned ones of the related type
        /// from Extensions.GetSkillType, then the other owned ones, then unowned catalog weapons in
        /// the same three groups. Example: a trooper with skill A and related skill B, equipped e,
        /// owned x(A), y(C), z(B) and unowned u(B), v(A) gives e, x, z, y, v, u in slots 0 to 5.
        /// </summary>
        private void SetItemInSlots()
        {
            InventoryVo inventory = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId);
            ItemVo item = inventory.Item;

            // The equipped item is removed from both lists so it is placed only once, at slot 0.
            Inventory.Remove(item);
            Items.Remove(item);
            ShowList.Add(item);

            // Each pass iterates a fresh TempList while removing from Inventory and Items, because
            // removing from a list inside its own foreach throws.
            TempList = Inventory.CopyList();
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType == teamModel.Selected.Trooper.SkillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }
            
            TempList = Inventory.CopyList();
            SkillType skillType = Extensions.GetSkillType(teamModel.Selected.Trooper.SkillType);
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType == skillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }
            
            // The previous pass already removed the items matching skillType, so this test takes
            // every owned weapon that is left.
            TempList = Inventory.CopyList();
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType != skillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }

            // The unowned items follow in the same order: the trooper's own skill, then the
            // related skill, then the rest.
            TempList = Items.CopyList();
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType == teamModel.Selected.Trooper.SkillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }
            
            TempList = Items.CopyList();
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType == skillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }
            
            // In the same way, this pass takes every unowned weapon that is left.
            TempList = Items.CopyList();
            
            foreach (ItemVo itemVo in TempList)
            {
                if (itemVo.SkillType != skillType)
                {
                    ShowList.Add(itemVo);
                    Inventory.Remove(itemVo);
                    Items.Remove(itemVo);
                }
            }

            // Null entries are skipped and take no slot, so the slot numbers stay contiguous.
            foreach (ItemVo itemVo in ShowList)
            {
                if (itemVo != null)
                {
                    Transform child = GetChild(itemVo.MetaKey);
                    ShopItemView itemView = child.GetComponent<ShopItemView>();
                    Image image = child.GetComponent<Image>();
                    child.gameObject.SetActive(true);
                    // SlotId and ListId both get the item's position in ShowList.
                    itemView.SlotId = _listNumber;
                    itemView.SkillType = itemVo.SkillType;
                    itemView.ListId = _listNumber;
                    Color color = new Color();
                    // Locked weapons get a dark grey tint; unlocked ones keep the image's current
                    // color.
                    ColorUtility.TryParseHtmlString("#454545FF", out color);
                    if (itemView.IsLocked)
                    {
                        image.color = color;
                    }
                    // The image is moved to the slot's position, not reparented under it.
                    child.transform.position = view.WeaponSlots[_listNumber].transform.position;
                    _listNumber++;
                }
            }
            view.UpdateSlots();
        }

        /// <summary>
        /// Searches WeaponsImage in order for the image whose ShopItemView has this meta key. It
        /// returns the first match, or null when nothing matches.
        /// </summary>
        public Transform GetChild(string key)
        {
            foreach (Transform child in view.WeaponsImage)
            {
                if (child.gameObject.GetComponent<ShopItemView>().MetaKey == key)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the four listeners added in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ShopEvent.Buy, OnBuy);
            view.dispatcher.RemoveListener(ShopEvent.Equip, OnEquipClick);
            dispatcher.RemoveListener(ServerEvent.BuyError, OnBuyError);
            dispatcher.RemoveListener(ServerEvent.SuccessfullyBought, OnSuccessfullyBought);
        }
    }
}
