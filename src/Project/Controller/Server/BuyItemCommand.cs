/*
 * Buys an item through the backend: Execute posts the item key from evt.data to "buy/item" and
 * keeps the command retained. OnItemBought then either adds the item to the local inventory under
 * the inventory id the server returned and dispatches SuccessfullyBought, or dispatches BuyError.
 * Tracking records the start with the requested key and completion with the item's MetaKey.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Service.Tracking;
using Enum = Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Controller.Server
{
    public class BuyItemCommand : EventCommand
    {
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            var itemKey = (string)evt.data;

            trackingService.Event("BuyWeapon", "Started", itemKey);
            var requestVo = new RequestVo();

            var postVo = new BuyItemRequestVo(itemKey);

            requestVo.SetData(postVo);
            requestVo.Command = "buy/item";
            requestVo.Type = Enum.RequestType.POST.ToString();
            requestVo.Callback += OnItemBought;
            // Kept alive until the answer; OnItemBought releases it.
            Retain();
            backendService.Request(requestVo);
        }

        private void OnItemBought(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Buy item response json: " + JsonConvert.SerializeObject(vo.Response));

            // The data is read before success is checked, but it is used only on the success
            // branch.
            var data = vo.Response.GetData<BuyItemResponse>();

            if (vo.Response.success)
            {
                // The item is looked up by the key the server sent back, not the key requested in
                // Execute.
                var item = itemModel.GetByKey(data.ItemKey);

                // The inventory id comes from the server answer, unlike the tutorial setup, which
                // passes 0.
                inventoryModel.Add(item, data.InventoryId);

                trackingService.Event("BuyWeapon", "Completed", item.MetaKey);

                dispatcher.Dispatch(ServerEvent.SuccessfullyBought);

                Debug.Log("Buy item success");
            }
            else
            {
                dispatcher.Dispatch(ServerEvent.BuyError);
                Debug.Log("Buy item error");
            }
            // Released after both branches, ending the command on every answer.
            Release();
        }
    }
}
