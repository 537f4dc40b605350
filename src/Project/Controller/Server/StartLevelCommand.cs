/*
 * Announces the start of the current level to the backend by posting a StartLevelRequestVo with
 * the mission model's current level id to level/start, then logs the reply; nothing local depends
 * on the answer.
 */
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;

using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class StartLevelCommand : EventCommand
    {
        public StartLevelCommand()
        {
         
        }

        
        [Inject]
        public IMissionModel missionModel { get; set; }
        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {          
            StartRequest();
        }

        private void StartRequest()
        {
            RequestVo vo = new RequestVo();
            // The id is read when the command runs, so CurrentLevel must already point at the
            // level being started.
            StartLevelRequestVo startVo = new StartLevelRequestVo(missionModel.CurrentLevel.Id);
            vo.SetData(startVo);
            vo.Command = "level/start";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnStartResponse;
            backendService.Request(vo);
        }

        private void OnStartResponse(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Start response json: " + JsonConvert.SerializeObject(vo.Response));
            // This handler only logs; it changes no model and dispatches nothing.
            if (vo.Response.success)
            {
                Debug.Log("Succesfully started to level.");
            }
            else
            {
                Debug.Log("There is a problem in start level.");
            }
        }
    }
}
