/*
 * Reports a thrown grenade to the backend through spend/grenade with an empty payload and logs
 * whether the server accepted it; no local count changes here.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;

using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ThrowGrenadeCommand : EventCommand
    {
        public ThrowGrenadeCommand()
        {

        }

        [Inject]
        public IBackendService backendService { get; set; }

        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            vo.Command = "spend/grenade";
            // The command name alone identifies the action, so the body is an empty string.
            vo.SetData(string.Empty);
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnThrowGrenade;
            backendService.Request(vo);
        }

        private void OnThrowGrenade(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Throw grenade response json: " + JsonConvert.SerializeObject(vo.Response));
            // A rejected spend is only logged, so the client keeps whatever state it already had.
            if (vo.Response.success)
            {

                Debug.Log("Throw grenade success");
            }
            else
            {
                Debug.Log("Throw grenade error");
            }

        }


    }
}
