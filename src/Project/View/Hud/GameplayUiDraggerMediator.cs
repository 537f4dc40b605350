/*
 * Connects the HUD dragger to the game model and the rest of the game. It gives the view the level
 * camera and the grenade count, and turns the view's drag start and end into
 * gameModel.DraggerRunning. It forwards grenade throws, with their ground point, as
 * TrooperEvent.ThrowGrenade, and turns the map request into GamePlayEvent.Map.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Hud
{
    public class GameplayUiDraggerMediator : EventMediator
    {
        [Inject] public GameplayUiDragger view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(GameplayDragEvent.ThrowGrenade, OnThrowGrenade);
            view.dispatcher.AddListener(GameplayDragEvent.TrooperStopping, OnTrooperStopping);
            view.dispatcher.AddListener(GameplayDragEvent.OpenMap, OnOpenMap);
            view.dispatcher.AddListener(GameplayDragEvent.TrooperMoveActive, OnTrooperMoveActive);
            dispatcher.AddListener(GamePlayEvent.UpdateUiDragger, OnUpdateUiDragger);
            // The camera is read once, at registration. If LevelCamera.main is null at that
            // moment, every drag end stops with a warning.
            view.Camera = LevelCamera.main;
            OnUpdateUiDragger();
        }

        private void OnOpenMap(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.Map);
        }

        /// <summary>
        /// The count is copied, so the view sees changes only when UpdateUiDragger is dispatched.
        /// This also runs once at registration.
        /// </summary>
        private void OnUpdateUiDragger()
        {
            view.GrenadeCount = gameModel.GrenadeCount;
        }

        private void OnTrooperMoveActive()
        {
            gameModel.DraggerRunning = false;
        }

        private void OnTrooperStopping()
        {
            gameModel.DraggerRunning = true;
        }

        /// <summary>
        /// payload.data is the ground hit point sent by the view.
        /// </summary>
        private void OnThrowGrenade(IEvent payload)
        {
            dispatcher.Dispatch(TrooperEvent.ThrowGrenade, payload.data);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(GameplayDragEvent.OpenMap, OnOpenMap);
            view.dispatcher.RemoveListener(GameplayDragEvent.ThrowGrenade, OnThrowGrenade);
            view.dispatcher.RemoveListener(GameplayDragEvent.TrooperStopping, OnTrooperStopping);
            view.dispatcher.RemoveListener(GameplayDragEvent.TrooperMoveActive, OnTrooperMoveActive);
            dispatcher.RemoveListener(GamePlayEvent.UpdateUiDragger, OnUpdateUiDragger);
        }
    }
}
