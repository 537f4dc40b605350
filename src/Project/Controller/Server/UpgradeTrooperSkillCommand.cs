/*
 * Asks the backend to upgrade one skill of the selected trooper, with the skill type arriving as
 * the event data. Tracking records Started, then Completed or Error, each labelled with the
 * selected trooper's key. On success, TrooperSkillUpgraded is dispatched with the skill type.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class UpgradeTrooperSkillCommand : EventCommand
    {
        /// <summary>
        /// Holds the skill type from Execute so the callback can dispatch it after the reply.
        /// </summary>
        private SkillValueType _type;

        public UpgradeTrooperSkillCommand()
        {
        }

        [Inject] 
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        
        public override void Execute()
        {
            _type = (SkillValueType)evt.data;
            trackingService.Event("Upgrade", "Started", teamModel.Selected.TrooperKey);
            

            RequestVo vo = new RequestVo();
            UpgradeTrooperRequestVo upgradeVo = new UpgradeTrooperRequestVo(teamModel.Selected.TrooperKey, _type);
            vo.SetData(upgradeVo);
            vo.Command = "trooper/upgrade";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnTrainTrooper;
            // Kept alive until the answer; OnTrainTrooper releases it.
            Retain();
            backendService.Request(vo);
        }

        private void OnTrainTrooper(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Train trooper response json: " + JsonConvert.SerializeObject(vo.Response));
            
            if (vo.Response.success)
            {
                // The selected trooper is read again here, at reply time, for the tracking label.
                trackingService.Event("Upgrade", "Completed", teamModel.Selected.TrooperKey);
                dispatcher.Dispatch(GamePlayEvent.TrooperSkillUpgraded, _type);
                Debug.Log("UpgradeTrooper");
            }
            else
            {
                trackingService.Event("Upgrade", "Error", teamModel.Selected.TrooperKey);
            }
            // Release runs on both branches, ending the Retain from Execute exactly once.
            Release();
        }
    }
}
