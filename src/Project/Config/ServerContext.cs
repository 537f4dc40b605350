/*
 * Configures the StrangeIoC context that wires the game together. It bridges every value of eleven
 * event enums across contexts, registers model and service singletons that child contexts share,
 * attaches a mediator to each view type and maps events to commands. On launch, ContextEvent.START
 * runs a connection check, common bundle load, user login and user data download one after
 * another, and only once. Later flow is event-driven: InitGame, RestartApp, LoadLevel and
 * LoadTutorial run ordered command chains, while most other events run a single command that reads
 * or changes the shared models.
 */
using System;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Core.View;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Core.View.Volume;
using Assets.Scripts.Project.Controller.Base;
using Assets.Scripts.Project.Controller.Game;
using Assets.Scripts.Project.Controller.Init;
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Controller.Lobby;
using Assets.Scripts.Project.Controller.Server;
using Assets.Scripts.Project.Controller.User;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Statistic;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.View.Base;
using Assets.Scripts.Project.View.BulletShop;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.Fail;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Project.View.Pause;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.Success;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Authentication.Imp;
using Assets.Scripts.Service.Authentication.Imp.View;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.NetConnection;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Purchase.Imp;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Service.Tracking.Imp;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Config
{
    /// <summary>
    /// Root context whose mapBindings decides which class answers each injected interface, which
    /// mediator is attached when each view type registers, and which commands each event triggers.
    /// </summary>
    public class ServerContext : MVCSContext
    {
        /// <summary>
        /// Starts with the base context's default startup flags.
        /// </summary>
        public ServerContext(MonoBehaviour view) : base(view)
        {
            
        }

        /// <summary>
        /// ContextStartupFlags let the creator choose manual mapping or manual launch instead of
        /// the automatic startup used by the other constructor.
        /// </summary>
        public ServerContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {

        }

        /// <summary>
        /// Runs during context startup, before launch, so every binding here is in place when
        /// ContextEvent.START fires the startup sequence.
        /// </summary>
        protected override void mapBindings()
        {
            // Keeps whatever the base context maps before the project adds its own bindings.
            base.mapBindings();
            // Each call bridges every value of one event enum. For example, ServerEvent.BuyItem
            // dispatched in another context joined to this one also reaches this context's
            // dispatcher and its command bindings below.
            CrossContextEvent<GamePlayEvent>();
            CrossContextEvent<ScreenEvent>();
            CrossContextEvent<BaseGameEvent>();
            CrossContextEvent<LobbyCameraEvent>();
            CrossContextEvent<TrooperEvent>();
            CrossContextEvent<AudioEvent>();
            CrossContextEvent<PlayerEvent>();
            CrossContextEvent<TrooperRotateEvent>();
            CrossContextEvent<AdEvent>();
            CrossContextEvent<LocalizationEvent>();
            CrossContextEvent<ServerEvent>();

            //************** Model **************
            injectionBinder.Bind<IPlayerModel>().Bind<IBasePlayerModel>().To<PlayerModel>().ToSingleton().CrossContext();
            // Every model is one shared instance per binding, made when first injected, and
            // CrossContext lets child contexts inject that same object instead of building their
            // own.
            injectionBinder.Bind<IScreenModel>().To<ScreenModel>().ToSingleton().CrossContext();
            // Two interfaces on one binding share a single GameModel instance, so state written
            // through IBaseGameModel is read back through IGameModel and the reverse; PlayerModel
            // above is bound the same way.
            injectionBinder.Bind<IGameModel>().Bind<IBaseGameModel>().To<GameModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IMissionModel>().To<MissionModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ITrooperModel>().To<TrooperModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IItemModel>().To<ItemModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ISceneModel>().To<SceneModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IBundleModel>().To<BundleModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IWalletModel>().To<WalletModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<ITeamModel>().To<TeamModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IInventoryModel>().To<InventoryModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IPurchaseModel>().To<PurchaseModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IResultModel>().To<ResultModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IViewModel>().To<ViewModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IStatisticModel>().To<StatisticModel>().ToSingleton().CrossContext();
            //***********************************

            //************* Service *************
            injectionBinder.Bind<INetConnectionService>().To<NetConnectionService>().ToSingleton().CrossContext();
            // IAdService maps to SuperAdService and IPurchaseService to UnityPurchaseService. Like
            // the models, each service is one cross-context instance shared by every command and
            // mediator that injects it.
            injectionBinder.Bind<IAdService>().To<SuperAdService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IPurchaseService>().To<UnityPurchaseService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ITrackingService>().To<TrackingService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IBackendService>().To<BackendService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ILocalizationService>().To<SmartLocalizationService>().ToSingleton().CrossContext();
            // Three implementations share IAuthenticationService, so each one is told apart by its
            // ServiceType name. Injection points have to ask for the name they want.
            injectionBinder.Bind<IAuthenticationService>().To<FacebookAuthService>().ToSingleton().CrossContext().ToName(ServiceType.Facebook);
            injectionBinder.Bind<IAuthenticationService>().To<GameCenterPlayAuthService>().ToSingleton().CrossContext().ToName(ServiceType.GameCenter);
            injectionBinder.Bind<IAuthenticationService>().To<DummyAuthService>().ToSingleton().CrossContext().ToName(ServiceType.GooglePlay);
            //***********************************


            //**************** V ****************

            //Base Panel
            mediationBinder.Bind<MusicControlView>().ToAbstraction<IVolumeControlView>().To<MusicControlMediator>();
            // ToAbstraction makes the mediator receive the view as IVolumeControlView rather than
            // as EffectsControlView; the music control above is bound the same way with its own
            // mediator.
            mediationBinder.Bind<EffectsControlView>().ToAbstraction<IVolumeControlView>().To<EffectsControlMediator>();
            mediationBinder.Bind<LanguageSelectorView>().To<LanguageSelectorMediator>();
            mediationBinder.Bind<QualitySelectorView>().To<QualitySelectorMediator>();

            // A separate TranslateMediator is created for each Translate instance that registers
            // with the context.
            mediationBinder.Bind<Translate>().To<TranslateMediator>();
            // ScreenManager and AudioManager are mediated like views, so they get their injections
            // through mediators when they register rather than being bound as services.
            mediationBinder.Bind<ScreenManager>().To<ScreenManagerMediator>();
            mediationBinder.Bind<AudioManager>().To<AudioManagerMediator>();

            //Big Panels
            mediationBinder.Bind<ConfirmPanelView>().ToAbstraction<IConfirmPanelView>().To<ConfirmPanelMediator>();

            //Game Panel
            mediationBinder.Bind<HudScreenView>().To<HudScreenMediator>();
            mediationBinder.Bind<HudCharView>().To<HudCharMediator>();

            //Screen
            mediationBinder.Bind<LoadingScreenView>().To<LoadingScreenMediator>();
            mediationBinder.Bind<LobbyScreenView>().To<LobbyScreenMediator>();
            mediationBinder.Bind<SettingsPanelView>().To<SettingsPanelMediator>();
            mediationBinder.Bind<LevelScreenView>().To<LevelScreenMediator>();
            mediationBinder.Bind<MapScreenView>().To<MapScreenMediator>();
            mediationBinder.Bind<PauseScreenView>().To<PauseScreenMediator>();
            mediationBinder.Bind<BulletShopScreenView>().To<BulletShopScreenMediator>();
            mediationBinder.Bind<RateUsPanelView>().To<RateUsPanelMediator>();
            mediationBinder.Bind<TeamScreenView>().To<TeamScreenMediator>();
            mediationBinder.Bind<GunShopScreenView>().To<GunShopScreenMediator>();
            // Each GunShopListItemView instance gets its own GunShopListItemMediator; the bullet
            // and coin shop list items below work the same way.
            mediationBinder.Bind<GunShopListItemView>().To<GunShopListItemMediator>();
            mediationBinder.Bind<SuccessScreenView>().To<SuccessScreenMediator>();
            mediationBinder.Bind<TrooperScreenView>().To<TrooperScreenMediator>();
            mediationBinder.Bind<FailScreenView>().To<FailScreenMediator>();
            mediationBinder.Bind<GameplayUiDragger>().To<GameplayUiDraggerMediator>();
            mediationBinder.Bind<BulletShopListItemView>().To<BulletShopListItemMediator>();
            mediationBinder.Bind<LevelButtonView>().To<LevelButtonMediator>();
            mediationBinder.Bind<TopBarView>().To<TopBarMediator>();
            mediationBinder.Bind<TrooperRotate>().To<TrooperRotateMediator>();
            mediationBinder.Bind<CoinShopScreenView>().To<CoinShopScreenMediator>();
            mediationBinder.Bind<CoinShopListItemView>().To<CoinShopListItemMediator>();
            mediationBinder.Bind<WeaponMove>().To<WeaponMoveMediator>();
            mediationBinder.Bind<TeamTrooperView>().To<TeamTrooperMediator>();

            //Authentication
            mediationBinder.Bind<GooglePlayToggleView>().To<GooglePlayToggleMediator>();
            mediationBinder.Bind<FacebookToggleView>().To<FacebookToggleMediator>();
            mediationBinder.Bind<GameCenterToggleView>().To<GameCenterToggleMediator>();

            mediationBinder.Bind<DebugScreenView>().To<DebugScreenMediator>();
            //***********************************


            //************** Command ************
            commandBinder.Bind(ContextEvent.START).InSequence()
                .To<CheckConnectionCommand>()
                .To<LoadCommonBundleCommand>()
                .To<UserLoginCommand>()
                .To<DownloadUserDataCommand>()
                .Once();

            // Not marked Once, so every InitGame reruns all three commands in order.
            // SetLanguageCommand skips its first run app-wide, so the first InitGame leaves the
            // language alone and the next InitGame or RestartApp applies the saved one.
            commandBinder.Bind(SystemEvent.InitGame).InSequence()
                .To<StartGameCommand>()
                .To<SetLanguageCommand>()
                .To<LoadUserPictureCommand>();

            // Each binding is removed after its first firing, so a repeated DataReady or Failed
            // event runs nothing, though each of the two can still run once.
            commandBinder.Bind(PurchaseEvent.DataReady).To<LoadStoreDataCommand>().Once();
            commandBinder.Bind(PurchaseEvent.Failed).To<LoadFakeStoreDataCommand>().Once();

            // Once means the new-version alert can open at most one time for this context.
            commandBinder.Bind(SystemEvent.CheckVersion).To<CheckVersionCommand>().Once();

            //**** Restart *****
            commandBinder.Bind(GamePlayEvent.RestartApp).InSequence()
                .To<UserLoginCommand>()
                .To<DownloadUserDataCommand>()
                .To<StartGameCommand>()
                .To<SetLanguageCommand>()
                .To<LoadUserPictureCommand>();

            //**** Game *****

            commandBinder.Bind(GamePlayEvent.LoadLevel).InSequence()
                .To<LoadEnvSetCommand>()
                .To<LoadCharSetCommand>()
                .To<LoadTerrainCommand>()
                .To<LoadLevelCommand>();

            // Shares the env set, char set and terrain loads with LoadLevel in the same order, but
            // wraps them in tutorial start and end commands instead of ending with
            // LoadLevelCommand.
            commandBinder.Bind(GamePlayEvent.LoadTutorial).InSequence()
                .To<LoadTutorialStartCommand>()
                .To<LoadEnvSetCommand>()
                .To<LoadCharSetCommand>()
                .To<LoadTerrainCommand>()
                .To<LoadTutorialEndCommand>();

            commandBinder.Bind(GamePlayEvent.ClearLevel).To<ClearLevelCommand>();

            // AbortMissionCommand dispatches OpenLobby after resetting the game model, so an abort
            // ends in OpenLobbyCommand.
            commandBinder.Bind(SystemEvent.OpenLobby).To<OpenLobbyCommand>();
            // PauseCommand and MapCommand below only dispatch a screen change, to PauseScreen and
            // MapScreen.
            commandBinder.Bind(GamePlayEvent.Pause).To<PauseCommand>();
            commandBinder.Bind(GamePlayEvent.Map).To<MapCommand>();
            commandBinder.Bind(GamePlayEvent.Resume).To<ResumeCommand>();
            commandBinder.Bind(GamePlayEvent.AbortMission).To<AbortMissionCommand>();
            commandBinder.Bind(SystemEvent.OpenMissionScreen).To<OpenMissionScreenCommand>();

            // ServerEvent is bridged at the top, so these bindings also answer ServerEvent values
            // dispatched in other contexts joined to this one.
            commandBinder.Bind(ServerEvent.UpgradeTrooper).To<UpgradeTrooperSkillCommand>();
            commandBinder.Bind(ServerEvent.BuyGrenade).To<BuyGrenadeCommand>();
            commandBinder.Bind(ServerEvent.ThrowGrenade).To<ThrowGrenadeCommand>();
            commandBinder.Bind(ServerEvent.CollectGrenade).To<CollectGrenadeCommand>();
            commandBinder.Bind(ServerEvent.EquipItem).To<EquipItemCommand>();
            commandBinder.Bind(ServerEvent.BuyItem).To<BuyItemCommand>();
            commandBinder.Bind(ServerEvent.FinishLevel).To<FinishLevelCommand>();
            commandBinder.Bind(ServerEvent.ChangeSettings).To<ChangeSettingsCommand>();
            commandBinder.Bind(ServerEvent.LinkFacebook).To<LinkFacebookCommand>();

            commandBinder.Bind(GamePlayEvent.TryAgain).To<TryAgainCommand>();
            commandBinder.Bind(ServerEvent.StartLevel).To<StartLevelCommand>();
            commandBinder.Bind(ServerEvent.ResponseCodePanel).To<ResponseCodePanelCommand>();
            commandBinder.Bind(GamePlayEvent.PurchaseBullet).To<PurchaseBulletCommand>();
            commandBinder.Bind(GamePlayEvent.PurchaseCoin).To<PurchaseCoinCommand>();
            commandBinder.Bind(GamePlayEvent.CalculateGrenade).To<CalculateGrenadeCommand>();

            commandBinder.Bind(SystemEvent.Quit).To<QuitCommand>();

            //**** Common ****

            commandBinder.Bind(GamePlayEvent.LevelUp).To<PlayerLevelUpCommand>();
            commandBinder.Bind(GamePlayEvent.SetTimescale).To<SetTimescaleCommand>();
            // The event data must be a PurchaseType: OpenPurchaseCommand casts it to pick
            // BulletShopScreen for Bullet or CoinShopScreen for Coin.
            commandBinder.Bind(WalletEvent.NotEnough).To<OpenPurchaseCommand>();

            // ServerErrorCommand casts the event data to ErrorCode and looks up the alert text by
            // the code's name, so dispatchers must pass an ErrorCode.
            commandBinder.Bind(SystemEvent.ServerError).To<ServerErrorCommand>();
            //***********************************

        }

        //Cross Context
        private void CrossContextEvent<T>()
        {
            // Enum.GetValues throws ArgumentException when T is not an enum type. T has no
            // constraint, so this check happens only at run time.
            Array values = Enum.GetValues(typeof(T));
            foreach (object value in values)
            {
                // The bridge relays events keyed by value, so each value is bound rather than the
                // type. Because every member of T is bound, new enum members are bridged without
                // edits here.
                crossContextBridge.Bind(value);
            }
        }
    }
}
