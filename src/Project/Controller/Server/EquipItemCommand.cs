/*
 * Gives the selected trooper's weapon to that trooper on the server. It first tracks a Give event,
 * then posts a GiveItemRequestVo built from the team model's selection to giveitem and logs the
 * answer. The selection is read only in Execute, so the request carries whatever trooper and
 * weapon inventory id are selected at that moment. The response changes no local model.
 */
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class EquipItemCommand : EventCommand
    {
        public EquipItemCommand()
        {
        }

        [Inject]
        public ITeamModel teamModel { get; set; }        
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IItemModel itemModel { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        public override void Execute()
        {
            // The tracking label pairs the trooper key with the item key, found through the
            // inventory entry that the trooper holds as its weapon.
            trackingService.Event("Give", "Item", teamModel.Selected.TrooperKey, inventoryModel.GetById(teamModel.Selected.WeaponInventoryId).ItemKey);

            RequestVo vo = new RequestVo();
            GiveItemRequestVo requstVo = new GiveItemRequestVo(teamModel.Selected.WeaponInventoryId, teamModel.Selected.TrooperKey);
            vo.SetData(requstVo);
            vo.Command = "giveitem";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnGiveItem;
            backendService.Request(vo);
        }

        private void OnGiveItem(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Give itemresponse json: " + JsonConvert.SerializeObject(vo.Response));
            // The payload is decoded before success is checked, so it is parsed in both cases even
            // though it is logged only on success.
            GiveItemResponseVo giveItemVo = vo.Response.GetData<GiveItemResponseVo>();
            
            if (vo.Response.success)
            {
                Debug.Log("Give item success" + JsonConvert.SerializeObject(giveItemVo));
            }
            else
            {
                Debug.Log("Give item error");
            }
        }
    }
}
