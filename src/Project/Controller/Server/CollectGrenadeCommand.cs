/*
 * Tells the backend through collect/grenade that a grenade was picked up, sending an empty
 * payload, and logs whether the server accepted it; no local counts change here.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;

using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class CollectGrenadeCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }
        
        public CollectGrenadeCommand()
        {
         
        }

        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            vo.Command = "collect/grenade";
            // The request carries no data of its own, because the command name alone says what
            // happened.
            vo.SetData(string.Empty);
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnCollectGrenade;
            backendService.Request(vo);
        }

        private void OnCollectGrenade(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Collect grenade response json: " + JsonConvert.SerializeObject(vo.Response));
            // Both branches only log, so a rejected collect leaves the client's state as it was.
            if (vo.Response.success)
            {
             
                Debug.Log("Collect grenade success");
            }
            else
            {
                Debug.Log("Collect grenade error");
            }

        }


    }
}
