/*
 * Adds an item to the inventory on the client alone, with no backend request, and then announces
 * SuccessfullyBought; the event's data must be the item key as a string.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts.Project.Controller.Server
{
    public class LocalBuyItemCommand : EventCommand
    {
        public LocalBuyItemCommand()
        {
        }

        [Inject]
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IItemModel itemModel { get; set; }
        [Inject]
        public IInventoryModel inventoryModel { get; set; }
        [Inject] 
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            string itemKey = (string) evt.data;
            ItemVo item = itemModel.GetByKey(itemKey);
            // Unity's integer Random.Range excludes its upper bound, so the new inventory id falls
            // between 1000 and 99999998.
            inventoryModel.Add(item, UnityEngine.Random.Range(1000, 99999999));

            // The wallet is not touched on this path, so the item is added without any withdrawal.
            dispatcher.Dispatch(ServerEvent.SuccessfullyBought);
        }

        
    }
}
