using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Controller.Lobby;
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Controller.Game;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Entity.Tire;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Civil;
using Assets.Scripts.Project.Entity.Hostage;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Entity.Sikorsky;
using Assets.Scripts.Project.Entity.Arrow;
using Assets.Scripts.Project.Entity.Drone;
using UnityEngine.Analytics;
using UnityEngine.Serialization;

namespace Assets.Scripts.Project.Config
{
    /// <summary>
    /// Strange MVCS context for a playable level. mapBindings keeps the base class's bindings, then
    /// pairs each view type with its mediator. Strange creates the mediator as each view registers
    /// and removes it with the view; a view type not bound here gets no mediator.
    /// MobileInputManager is bound through the IInputManager abstraction. On the command side,
    /// ContextEvent.START runs LevelLoadedCommand once the context has launched.
    /// GamePlayEvent.Failed runs LevelFailedCommand and LevelCompleted runs LevelSuccessCommand. No
    /// command is bound for TutorialFinished here, so that event does nothing in a level.
    /// </summary>
    public class LevelContext : MVCSContext
    {
        public LevelContext(MonoBehaviour view) : base(view)
        {
        }

        public LevelContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void mapBindings()
        {
            // Runs first so anything the base class maps is in place before these bindings are
            // added.
            base.mapBindings();

            mediationBinder.Bind<LevelCamera>().To<LevelCameraMediator>();
            mediationBinder.Bind<FocusCamera>().To<FocusCameraMediator>();
            // ToAbstraction makes Strange inject the view into InputManagerMediator as
            // IInputManager rather than as MobileInputManager.
            mediationBinder.Bind<MobileInputManager>().ToAbstraction<IInputManager>().To<InputManagerMediator>();
            // Every FireBehaviour gets a FireBehaviourMediator, which turns its PlaySoundEffect
            // event into AudioEvent.Play.
            mediationBinder.Bind<FireBehaviour>().To<FireBehaviourMediator>();
            mediationBinder.Bind<Collectible>().To<CollectibleMediator>();
            mediationBinder.Bind<ExtractionPoint>().To<ExtractionPointMediator>();
            mediationBinder.Bind<TrooperSpawner>().To<TrooperSpawnerMediator>();
            mediationBinder.Bind<Trooper>().To<TrooperMediator>();
            mediationBinder.Bind<SlicedHouse>().To<SlicedHouseMediator>();
            mediationBinder.Bind<NpcTrooper>().To<NpcTrooperMediator>();
            mediationBinder.Bind<TireView>().To<TireMediator>();
            mediationBinder.Bind<EnemyManager>().To<EnemyManagerMediator>();
            mediationBinder.Bind<Enemy>().To<EnemyMediator>();
            // Bindings are per concrete type, so SniperEnemy needs its own line even if it derives
            // from another bound view.
            mediationBinder.Bind<SniperEnemy>().To<SniperEnemyMediator>();
            mediationBinder.Bind<EnemyTower>().To<EnemyTowerMediator>();
            mediationBinder.Bind<DestroyObject>().To<DestroyObjectMediator>();
            mediationBinder.Bind<Hostage>().To<HostageMediator>();
            mediationBinder.Bind<Civil>().To<CivilMediator>();
            mediationBinder.Bind<CivilManager>().To<CivilManagerMediator>();
            mediationBinder.Bind<HostageManager>().To<HostageManagerMediator>();
            mediationBinder.Bind<QuestManager>().To<QuestManagerMediator>();
            mediationBinder.Bind<ScoreManager>().To<ScoreManagerMediator>();
            
            mediationBinder.Bind<EnemyBase>().To<EnemyBaseMediator>();
            mediationBinder.Bind<Sikorsky>().To<SikorskyMediator>();
            mediationBinder.Bind<CollectibleManager>().To<CollectibleManagerMediator>();
            
            mediationBinder.Bind<MapCamera>().To<MapCameraMediator>();
            mediationBinder.Bind<Arrow>().To<ArrowMediator>();
            mediationBinder.Bind<ArrivedAtLocationTriggerView>().To<ArrivedAtLocationTriggerMediator>();
            mediationBinder.Bind<IntroVehicleView>().To<IntroVehicleMediator>();
            mediationBinder.Bind<DroneView>().To<DroneMediator>();

            // START is dispatched when the context has launched, so LevelLoadedCommand runs once
            // per scene load.
            commandBinder.Bind(ContextEvent.START).To<LevelLoadedCommand>();

            // The two outcome events map to separate commands; each command runs every time its
            // event is dispatched on this context.
            commandBinder.Bind(GamePlayEvent.Failed).To<LevelFailedCommand>();
            commandBinder.Bind(GamePlayEvent.LevelCompleted).To<LevelSuccessCommand>();
        }
    }
}
