/*
 * Keeps the team slots, the TeamTrooperView children of this transform, in step with the team
 * model. GoSelectTeamScreen resets the team, assigns the first MaxTrooper troopers and fills the
 * slots in AssignedList order. _map links each trooper key to its slot so that weapon updates,
 * swaps and disbands can find it. ChangeTrooperVo records the slot a swap targets, and
 * ChangeTrooper then fills that slot. Switching to LevelScreen clears everything.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamSlotsMediator : EventMediator
    {
        /// <summary>
        /// Maps a trooper key to the slot view showing it; SetSlot uses Dictionary.Add, so adding a
        /// key that is already present throws.
        /// </summary>
        private Dictionary<string, TeamTrooperView> _map;
        /// <summary>
        /// Set from the ChangeTrooperVo payload; OnChangeTrooper reads its TrooperView, so it must
        /// be set before a swap.
        /// </summary>
        public TeamTrooperVo SellectedTrooperVo;

        [Inject] public TeamSlotsView view { get; set; }

        [Inject] public ITeamModel teamModel { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IItemModel itemModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        [Inject] public ITrooperModel trooperModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnSelectTeam);
            dispatcher.AddListener(ScreenEvent.ChangeScreen, OnChangeScreen);
            dispatcher.AddListener(TrooperEvent.ChangeTrooper, OnChangeTrooper);
            dispatcher.AddListener(TrooperEvent.ChangeTrooperVo, ChangeSellectedTrooperVo);
            dispatcher.AddListener(TrooperEvent.DisbandTrooper, OnDisbandTrooper);
            dispatcher.AddListener(GamePlayEvent.UpdateInventory, OnUpdateInventory);
            _map = new Dictionary<string, TeamTrooperView>();
        }

        private void ChangeSellectedTrooperVo(IEvent payload)
        {
            SellectedTrooperVo = (TeamTrooperVo)payload.data;
        }

        private void OnUpdateInventory(IEvent payload)
        {
            // Each assigned trooper's weapon goes to the slot that shows it; after a swap or a
            // disband the list order no longer follows the slots.
            foreach (AssignedTrooperVo data in teamModel.AssignedList)
            {
                var child = _map[data.PlayerTrooper.TrooperKey];
                child.SetWeapon(inventoryModel.GetById(data.PlayerTrooper.WeaponInventoryId));
            }
        }

        private void OnDisbandTrooper(IEvent payload)
        {
            // The trooper to remove comes from teamModel.Selected, so Selected must still be set
            // when DisbandTrooper arrives. The slot is blackened and its Vo cleared before the key
            // leaves the map and the model.
            var t = _map[teamModel.Selected.TrooperKey];
            t.Empty();
            t.Vo = null;
            _map.Remove(teamModel.Selected.TrooperKey);
            teamModel.UnAssign(teamModel.Selected.TrooperKey);
            teamModel.Selected = null;
        }

        private void OnChangeTrooper(IEvent payload)
        {
            var trooperVo = (AssignedTrooperVo)payload.data;
            var trooperKey = trooperVo.PlayerTrooper.TrooperKey;
            // If the target slot already shows a trooper, that trooper is unassigned and removed
            // from the map first, so the slot can take the new key.
            if (SellectedTrooperVo.TrooperView.Vo != null)
            {
                _map.Remove(SellectedTrooperVo.TrooperView.Vo.TrooperKey);
                teamModel.UnAssign(SellectedTrooperVo.TrooperView.Vo.TrooperKey);
                teamModel.Selected = null;
            }

            // The model assigns the trooper before SetSlot; setting the slot's Vo raises the
            // view's change event, which loads the weapon, suit and head.
            teamModel.Assign(trooperKey);
            SetSlot(trooperVo, SellectedTrooperVo.TrooperView);
            teamModel.Selected = trooperVo.PlayerTrooper;
        }

        private void OnChangeScreen(IEvent payload)
        {
            if ((string)payload.data == "LevelScreen")
            {
                ClearTeam();
            }
        }

        private void OnSelectTeam(IEvent payload)
        {
            ClearTeam();
            // Assigns at most MaxTrooper troopers from the front of the list: with MaxTrooper 4
            // and 2 troopers listed, only those 2 are assigned.
            for (var i = 0; i < missionModel.CurrentLevel.MaxTrooper; i++)
            {
                if (teamModel.List.Count > i)
                {
                    teamModel.Assign(teamModel.List[i].TrooperKey);
                }
            }

            var k = 0;
            // The k-th assigned trooper goes to the k-th child, so the transform needs at least as
            // many children as there are assigned troopers.
            foreach (var trooperVo in teamModel.AssignedList)
            {
                var child = this.transform.GetChild(k).GetComponent<TeamTrooperView>();
                SetSlot(trooperVo, child);
                k++;
            }
        }

        private void SetSlot(AssignedTrooperVo trooperVo, TeamTrooperView trooperView)
        {
            trooperView.gameObject.SetActive(true);
            trooperView.Vo = trooperVo.PlayerTrooper;
            _map.Add(trooperVo.PlayerTrooper.TrooperKey, trooperView);
        }

        private void ClearTeam()
        {
            for (var i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(false);
            }
            // The map and the model are both emptied, so a later SetSlot can add the same keys
            // again.
            _map.Clear();
            teamModel.Disband();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnSelectTeam);
            dispatcher.RemoveListener(ScreenEvent.ChangeScreen, OnChangeScreen);
            dispatcher.RemoveListener(TrooperEvent.ChangeTrooper, OnChangeTrooper);
            dispatcher.RemoveListener(TrooperEvent.ChangeTrooperVo, ChangeSellectedTrooperVo);
            dispatcher.RemoveListener(TrooperEvent.DisbandTrooper, OnDisbandTrooper);
            dispatcher.RemoveListener(GamePlayEvent.UpdateInventory, OnUpdateInventory);
        }
    }
}
