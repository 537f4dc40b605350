/*
 * Posts the player's current settings to the backend's usersettings command and only logs the
 * outcome; nothing in the local model changes on success or failure.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class ChangeSettingsCommand : EventCommand
    {
        public ChangeSettingsCommand()
        {

        }

        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IPlayerModel playerModel { get; set; }


        public override void Execute()
        {
            RequestVo vo = new RequestVo();
            // The cast throws InvalidCastException if the model's Settings object is not a
            // SettingsVo; the object the player model holds is what gets handed to SetData.
            SettingsVo settingsVo = (SettingsVo)playerModel.Settings;
            vo.SetData(settingsVo);
            vo.Command = "usersettings";
            vo.Type = RequestType.POST.ToString();
            // The callback is attached before Request is called, so a reply that comes back
            // straight away still reaches OnSettingChanged.
            vo.Callback += OnSettingChanged;
            backendService.Request(vo);
        }

        private void OnSettingChanged(RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Change settings response json: " + JsonConvert.SerializeObject(vo.Response));              
            if (vo.Response.success)
            {
                Debug.Log("Successfully settings changed");
            }
            else
            {
                Debug.Log("Problem in changing settings");                                    
            }
        }

    }
}
