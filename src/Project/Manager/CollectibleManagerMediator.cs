/*
 * Connects collectible events to CollectibleManager. On registration it loads the current level's
 * collected indices into the game model and hides the child objects at those indices.
 * SendCollectible spawns an item at the data's transform, and SendCollectibleForPachute drops a
 * parachute above the captain. OnRemove removes both listeners.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public class CollectibleManagerMediator : EventMediator
    {
        [Inject]
        public CollectibleManager view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.SendCollectibleForPachute, OnSendCollectibleForPachute);
            dispatcher.AddListener(GamePlayEvent.SendCollectible, OnSendCollectible);

            gameModel.MedalIndexList = resultModel.GetById(missionModel.CurrentLevel.Id).CollectedIndexList;

            foreach (int index in gameModel.MedalIndexList)
            {
                // Indices are child positions under this object, so reordering the children
                // changes which ones are hidden.
                transform.GetChild(index).gameObject.SetActive(false);
            }
        }

        private void OnSendCollectible(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            CollectItemData data = (CollectItemData) payload.data;
            view.CreateCollectibleForEnemy(data);
        }

        private void OnSendCollectibleForPachute(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // Without a captain there is nowhere to drop, so the request is ignored.
            if (teamModel.Captain == null)
            {
                return;
            }

            CollectItemData data = (CollectItemData) payload.data;
            // The data's transform becomes the captain's before the drop is created.
            data.Transform = teamModel.Captain.transform;
            Vector3 target = teamModel.Captain.transform.position;
            // The drop starts 20 units above the captain, and the manager lowers it to height 9.
            Vector3 targetPosition = new Vector3(target.x, target.y + 20.0f, target.z);
            view.CreateCollectibleForParachute(targetPosition, data);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.SendCollectibleForPachute, OnSendCollectibleForPachute);
            dispatcher.RemoveListener(GamePlayEvent.SendCollectible, OnSendCollectible);
        }
    }
}
