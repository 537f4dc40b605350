/*
 * Configures an Enemy when it registers, using its suit by type and its weapon by key from the
 * injected models. It turns the view's PreDead event into a score popup and an EnemyDied event
 * carrying the enemy's Id. Both Dead and DropItem lead to the same drop path. When the level
 * camera is ready, it gives that camera to the sensor.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyMediator : EventMediator
    {
        [Inject]
        public Enemy view { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }


        public override void OnRegister()
        {
            view.dispatcher.AddListener(EnemyEvent.Dead, OnDead);
            view.dispatcher.AddListener(EnemyEvent.DropItem, OnDropItem);
            view.dispatcher.AddListener(EnemyEvent.PreDead, OnPreDead);
            // Runs at registration, so Type, Weapon and DamageMultiplier must already hold their
            // final values.
            view.SetSuit(trooperModel.GetEnemyData(view.Type));
            view.SetWeapon(itemModel.GetByKey(view.Weapon));

            dispatcher.AddListener(SystemEvent.LevelCameraReady, OnLevelCameraReady);

        }

        private void OnDropItem()
        {
            // Nothing drops for the Empty type. Every drop is sent with the fixed Id "Boss".
            if (view.DropItemType != CollectibleType.Empty)
            {
                dispatcher.Dispatch(GamePlayEvent.SendCollectible, new CollectItemData()
                {
                    Transform = gameObject.transform,
                    Type = view.DropItemType,
                    Id = "Boss"
                });
            }
        }

        private void OnPreDead()
        {
            Level.ScoreFlyer.Get(transform, playerModel.GetScoreByType(ScoreType.EnemyDead));
            dispatcher.Dispatch(TrooperEvent.EnemyDied, view.Id);
        }

        private void OnLevelCameraReady()
        {
            // Looks the sensor up again because this event can come before Wake has cached it. The
            // GodMod branch of Think needs this camera.
            view.EnemySensor = GetComponentInChildren<EnemySensor>();
            view.EnemySensor.Camera = gameModel.LevelCamera;
        }

        private void OnDead()
        {
            OnDropItem();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(EnemyEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(EnemyEvent.DropItem, OnDropItem);
            view.dispatcher.RemoveListener(EnemyEvent.PreDead, OnPreDead);
            dispatcher.RemoveListener(SystemEvent.LevelCameraReady, OnLevelCameraReady);
        }
    }
}
