/*
 * Connects LevelCamera to game events. Team creation and each kill rebuild the target list. An
 * explosion shakes the camera and plays the "boom" sound. Resume re-enables the camera stored on
 * the game model. Registration also starts a 2-second wait, then publishes the camera to the model
 * and dispatches LevelCameraReady. OnRemove removes each listener that OnRegister adds.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using DG.Tweening;
using Assets.Scripts.Project.Config;
using Facebook.Unity;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class LevelCameraMediator : EventMediator
    {
        [Inject]
        public LevelCamera view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }
        
        [Inject]
        public ITeamModel teamModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.TeamCreated, UpdateTarget);
            dispatcher.AddListener(TrooperEvent.Killed, UpdateTarget);

            dispatcher.AddListener(GamePlayEvent.Resume, OnResume);
            dispatcher.AddListener(GamePlayEvent.Boom, OnExplosion);
            dispatcher.AddListener(TrooperEvent.Move, OnMove);

            // The model's camera is set only after this delay, so code reading
            // gameModel.LevelCamera earlier finds whatever it held before.
            StartCoroutine(LevelCameraReady());
            UpdateTarget();
        }

        private System.Collections.IEnumerator LevelCameraReady()
        {
            yield return new WaitForSeconds(2f);
            // Stores the first Camera under this object, the one the rig drives.
            gameModel.LevelCamera = GetComponentInChildren<Camera>();
            dispatcher.Dispatch(SystemEvent.LevelCameraReady);
        }

        private void OnMove(global::strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            
        }

        public void OnExplosion()
        {
            view.Shake();
            dispatcher.Dispatch(Assets.Scripts.Core.Manager.Audio.AudioEvent.Play, "boom");
        }

        private void OnResume()
        {
            // The stored camera is re-enabled only while the model reports it ready.
            if (gameModel.LevelCameraReady)
            {
                gameModel.LevelCamera.enabled = true;
            }
        }
        
        private void UpdateTarget()
        {
            // When the whole team is dead, only the cursor is dropped; any captain transform
            // already in the list stays as the camera's target.
            if (teamModel.IsAllDead)
            {
                view.TargetList.Remove(view.Cursor);
                return;
            }
            // Rebuilt from scratch so repeated events cannot add duplicates. Without a captain the
            // list holds only the cursor, which keeps LevelCamera in its raised single-target
            // mode.
            view.TargetList.Clear();
            view.TargetList.Add(view.Cursor);
            if (teamModel.Captain == null) return;
            // Snapping the cursor to the captain also marks the cursor as changed, so the rig
            // re-aims on its next rotation step.
            view.Cursor.transform.position = teamModel.Captain.transform.position;
            view.TargetList.Add(teamModel.Captain.transform);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.Boom, OnExplosion);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, UpdateTarget);
            dispatcher.RemoveListener(TrooperEvent.Killed, UpdateTarget);
            dispatcher.RemoveListener(GamePlayEvent.Resume, OnResume);
            dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
        }
    }
}
