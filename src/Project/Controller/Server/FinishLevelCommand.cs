/*
 * Reports the end of the current level to the backend. It looks up the stored result for the
 * current level's id in the result model, posts it to level/finish and logs the outcome. The entry
 * is read when the command runs, so any result recorded afterwards is not sent.
 */
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;

using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class FinishLevelCommand : EventCommand
    {
        public FinishLevelCommand()
        {
         
        }
        
        [Inject]
        public IResultModel resultModel { get; set; }
        [Inject]
        public IMissionModel missionModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {          
            FinishRequest();
        }

        private void FinishRequest()
        {
            RequestVo vo = new RequestVo();
            // Results are keyed by level id, so CurrentLevel decides which ResultVo goes out.
            ResultVo model = resultModel.GetById(missionModel.CurrentLevel.Id);
            vo.SetData(model);
            vo.Command = "level/finish";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnFinishResponse;
            backendService.Request(vo);
        }

        private void OnFinishResponse(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Finish response json: " + JsonConvert.SerializeObject(vo.Response));
            // Neither branch touches the models; a failed finish is only logged.
            if (vo.Response.success)
            {
                Debug.Log("Succesfully finished to level.");
            }
            else
            {
                Debug.Log("There is a problem in finish level.");
            }
        }
    }
}
