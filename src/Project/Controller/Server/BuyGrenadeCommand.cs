/*
 * Reports a grenade purchase to the backend: it posts the count taken from evt.data to
 * "purchase/grenade" and stays retained until the callback arrives. The callback only logs the
 * response and sends a Completed or Error tracking event; it changes no local wallet or game
 * state.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Newtonsoft.Json;

using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Tracking;

using Enum = Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Controller.Server
{
    public class BuyGrenadeCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            trackingService.Event("BuyGrenade", "Started");
            var requestVo = new Services.Vo.RequestVo();

            // evt.data must be a boxed int for this cast to succeed.
            var postVo = new Services.Vo.BuyGrenadeRequestVo((int)evt.data);
            
            requestVo.SetData(postVo);
            requestVo.Command = "purchase/grenade";
            requestVo.Type = Enum.RequestType.POST.ToString();
            requestVo.Callback += OnBuyGrenade;
            // Kept alive until the answer; OnBuyGrenade releases it.
            Retain();
            backendService.Request(requestVo);
        }

        private void OnBuyGrenade(Assets.Scripts.Project.Services.Vo.RequestVo vo)
        {
            Debug.Log("-RESPONSED-: Buy grenade response json: " + JsonConvert.SerializeObject(vo.Response));

            // Release runs after both branches, so every answer ends the command.
            if (vo.Response.success)
            {
                trackingService.Event("BuyGrenade", "Completed");
                Debug.Log("Buy grenade success");

            }
            else
            {
                trackingService.Event("BuyGrenade", "Error");
                Debug.Log("Buy grenade error");
            }
            Release();
        }
    }
}
