/*
 * Loads a team slot's models whenever its view reports a new trooper: the weapon by inventory id,
 * the suit for the current level's suit style, and the trooper's head mesh. The listener is added
 * on the view's own dispatcher at registration and removed in OnRemove.
 */
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperMediator : EventMediator
    {
        [Inject] public TeamTrooperView view { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        [Inject] public ITrooperModel trooperModel { get; set; }

        [Inject] public IMissionModel missinModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TeamTrooperEvent.OnChangeTrooper, OnChangeTrooper);
        }

        private void OnChangeTrooper(IEvent payload)
        {
            // The payload is the PlayerTrooperVo sent by the view's Vo setter.
            var data = (PlayerTrooperVo)payload.data;
            view.SetWeapon(inventoryModel.GetById(data.WeaponInventoryId));
            view.SetSuit(trooperModel.GetSuitData(missinModel.CurrentLevel.SuitStyle));
            view.SetHead(data.Trooper.Asset.HeadModel);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TeamTrooperEvent.OnChangeTrooper, OnChangeTrooper);
        }
    }
}
