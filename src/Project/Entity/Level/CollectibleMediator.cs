/*
 * Handles a pickup's Collected event. It records medals by sibling index and requests a server
 * grenade collect for grenades not bought. It then broadcasts ItemCollected with a CollectData,
 * plays the "giveItem" sound and shows a localized score flyer.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.View;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class CollectibleMediator : EventMediator
    {
        private int _initialIndex;

        [Inject]
        public Collectible view { get; set; }
        [Inject]
        public IGameModel gameModel { get; set; }
        [Inject]
        public IViewModel model { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(CollectibleEvent.Collected, OnCollected);
            // The sibling index is read at registration, before the pickup is destroyed, and it
            // identifies the medal in the game model's list.
            _initialIndex = transform.GetSiblingIndex();
        }

        private void OnCollected()
        {
            var collectType = view.Type;

            if (collectType == Enums.CollectibleType.Medal)
            {
                gameModel.MedalIndexList.Add(_initialIndex);

            }

            // Grenades marked Bought skip the server request; every other grenade sends one.
            if (collectType == Enums.CollectibleType.Grenade && !view.Bought)
            {
                dispatcher.Dispatch(ServerEvent.CollectGrenade);
            }

            var data = new CollectData
            {
                Type = view.Type,
                Id = view.Id
            };

            dispatcher.Dispatch(GamePlayEvent.ItemCollected, data);
            dispatcher.Dispatch(AudioEvent.Play, "giveItem");

            // The text key is "SF_" plus the type name; for example, Medal becomes "SF_Medal".
            ScoreFlyer.Get(transform, model.GetText("SF_" + collectType.ToString()));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(CollectibleEvent.Collected, OnCollected);
        }
    }
}
