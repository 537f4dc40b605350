/*
 * Sets up the game's main StrangeIoC context: it bridges every value of ten event enums to other
 * contexts, binds the models and services as single instances shared with other contexts, attaches
 * a mediator to each view class, and maps events to commands. Startup is a chain of events: START
 * runs CheckUserCommand and then LoadCommonBundleCommand, UserChecked loads user and game data in
 * parallel, and InitGame inits the user data and then sets the language. Bindings marked Once fire
 * for the first dispatch only, so a second START or UserChecked runs no command. Level loads and
 * tutorial loads run the same three loading commands in the same order.
 */
using Assets.Scripts.Project.Controller.Base;
using Assets.Scripts.Project.Controller.Game;
using Assets.Scripts.Project.Controller.Init;
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Controller.Lobby;
using Assets.Scripts.Project.Controller.Server;
using Assets.Scripts.Project.Controller.Local;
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
using Assets.Scripts.Project.View.BulletShop;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Pause;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Service.NetConnection;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.View;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Core.View.Volume;
using Assets.Scripts.Project.View.Base;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Authentication.Imp;
using Assets.Scripts.Service.Authentication.Imp.View;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Purchase.Imp;
using Assets.Scripts.Service.Save;
using Assets.Scripts.Service.Save.Imp;
using Assets.Scripts.Project.View.Fail;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Service.Tracking.Imp;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Project.Services;
using System;
using Assets.Scripts.Project.View.Success;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Config
{
    public class MainContext : MVCSContext
    {
        public MainContext(MonoBehaviour view)
                : base(view)
        {

        }

        public MainContext(MonoBehaviour view, ContextStartupFlags flags)
                : base(view, flags)
        {

        }

        protected override void mapBindings()
        {
            base.mapBindings();

            // Each call registers all values of one enum with the cross-context bridge, so an
            // event such as a GamePlayEvent dispatched in one context also reaches listeners in
            // other contexts. SystemEvent, PurchaseEvent, WalletEvent and ServerEvent are not
            // bridged here, so their commands below answer only dispatches made in this context.
            CrossContextEvent<GamePlayEvent>();
            CrossContextEvent<ScreenEvent>();
            CrossContextEvent<BaseGameEvent>();
            CrossContextEvent<LobbyCameraEvent>();
            CrossContextEvent<TrooperEvent>();
            CrossContextEvent<AudioEvent>();
            CrossContextEvent<PlayerEvent>();
            CrossContextEvent<TrooperRotateEvent>();
            CrossContextEvent<LocalizationEvent>();
            CrossContextEvent<AdEvent>();

            // Two interfaces are bound to one PlayerModel singleton, so code that injects
            // IPlayerModel and code that injects IBasePlayerModel share the same instance.
            // CrossContext makes the binding injectable in other contexts as well.
            injectionBinder.Bind<IPlayerModel>().Bind<IBasePlayerModel>().To<PlayerModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IScreenModel>().To<ScreenModel>().ToSingleton().CrossContext();
            // As with the player model, IGameModel and IBaseGameModel both resolve to the one
            // GameModel instance.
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
            injectionBinder.Bind<IStatisticModel>().To<StatisticModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<IViewModel>().To<ViewModel>().ToSingleton().CrossContext();

            // Services follow the same pattern: the injector creates one instance per interface
            // and shares it across contexts, so changing an implementation here changes it for
            // every injection point.
            injectionBinder.Bind<ILocalizationService>().To<SmartLocalizationService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IAdService>().To<SuperAdService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ISaveService>().To<LocalSaveService>().ToSingleton().CrossContext();
            injectionBinder.Bind<INetConnectionService>().To<NetConnectionService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IPurchaseService>().To<UnityPurchaseService>().ToSingleton().CrossContext();
            injectionBinder.Bind<ITrackingService>().To<DummyTrackingService>().ToSingleton().CrossContext();
            injectionBinder.Bind<IBackendService>().To<DummyBackendService>().ToSingleton().CrossContext();

            // Three implementations share one interface, so they are told apart only by name;
            // injection points must name ServiceType.Facebook, GameCenter or GooglePlay.
            injectionBinder.Bind<IAuthenticationService>().To<FacebookAuthService>().ToSingleton().CrossContext().ToName(ServiceType.Facebook);
            injectionBinder.Bind<IAuthenticationService>().To<GameCenterPlayAuthService>().ToSingleton().CrossContext().ToName(ServiceType.GameCenter);
            injectionBinder.Bind<IAuthenticationService>().To<DummyAuthService>().ToSingleton().CrossContext().ToName(ServiceType.GooglePlay);

            // Both volume views are bound to the IVolumeControlView abstraction, so
            // MusicControlMediator and EffectsControlMediator receive their view through that
            // interface rather than through the concrete class.
            mediationBinder.Bind<MusicControlView>().ToAbstraction<IVolumeControlView>().To<MusicControlMediator>();
            mediationBinder.Bind<EffectsControlView>().ToAbstraction<IVolumeControlView>().To<EffectsControlMediator>();
            mediationBinder.Bind<LanguageSelectorView>().To<LanguageSelectorMediator>();
            mediationBinder.Bind<QualitySelectorView>().To<QualitySelectorMediator>();

            mediationBinder.Bind<Assets.Scripts.Core.Localization.Translate>().To<TranslateMediator>();
            mediationBinder.Bind<ScreenManager>().To<ScreenManagerMediator>();
            mediationBinder.Bind<AudioManager>().To<AudioManagerMediator>();
            // ConfirmPanelMediator likewise receives its view typed as IConfirmPanelView.
            mediationBinder.Bind<ConfirmPanelView>().ToAbstraction<IConfirmPanelView>().To<ConfirmPanelMediator>();
            mediationBinder.Bind<HudScreenView>().To<HudScreenMediator>();
            mediationBinder.Bind<HudCharView>().To<HudCharMediator>();
            mediationBinder.Bind<LoadingScreenView>().To<LoadingScreenMediator>();
            mediationBinder.Bind<LobbyScreenView>().To<LobbyScreenMediator>();
            mediationBinder.Bind<SettingsPanelView>().To<SettingsPanelMediator>();
            mediationBinder.Bind<LevelScreenView>().To<LevelScreenMediator>();
            mediationBinder.Bind<MapScreenView>().To<MapScreenMediator>();
            mediationBinder.Bind<PauseScreenView>().To<PauseScreenMediator>();
            mediationBinder.Bind<BulletShopScreenView>().To<BulletShopScreenMediator>();
            mediationBinder.Bind<RateUsPanelView>().To<Core.View.RateUsPanelMediator>();
            mediationBinder.Bind<TeamScreenView>().To<TeamScreenMediator>();
            mediationBinder.Bind<GunShopScreenView>().To<GunShopScreenMediator>();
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
            // LobbyContext has the same binding. A view is mediated by whichever context it
            // registers with, and both contexts give it TeamTrooperMediator.
            mediationBinder.Bind<TeamTrooperView>().To<TeamTrooperMediator>();

            mediationBinder.Bind<GooglePlayToggleView>().To<GooglePlayToggleMediator>();
            mediationBinder.Bind<FacebookToggleView>().To<FacebookToggleMediator>();
            mediationBinder.Bind<GameCenterToggleView>().To<GameCenterToggleMediator>();

            mediationBinder.Bind<DebugScreenView>().To<DebugScreenMediator>();

            // InSequence makes LoadCommonBundleCommand wait until CheckUserCommand finishes, and
            // Once removes the binding after its first run. The RestartApp sequence below repeats
            // the user check but not the bundle load.
            commandBinder.Bind(ContextEvent.START)
                    .InSequence().To<CheckUserCommand>().To<LoadCommonBundleCommand>()
                    .Once();

            // InParallel starts both loads at once, with no order between them; neither command
            // waits for the other to finish.
            commandBinder.Bind(SystemEvent.UserChecked)
                    .InParallel().To<LoadUserDataCommand>().To<LoadGameDataCommand>()
                    .Once();

            // This binding has no Once, so every InitGame dispatch runs both commands again, in
            // this order.
            commandBinder.Bind(SystemEvent.InitGame)
                .InSequence().To<InitUserDataCommand>().To<SetLanguageCommand>();

            // Store data is loaded by one of two commands: LoadStoreDataCommand on DataReady, and
            // LoadFakeStoreDataCommand on Failed. Each binding runs at most once.
            commandBinder.Bind(PurchaseEvent.DataReady)
                    .To<LoadStoreDataCommand>()
                    .Once();

            commandBinder.Bind(PurchaseEvent.Failed)
                    .To<LoadFakeStoreDataCommand>()
                    .Once();

            // Like the startup bindings, the version check runs for the first CheckVersion
            // dispatch only.
            commandBinder.Bind(SystemEvent.CheckVersion)
                    .To<CheckVersionCommand>()
                    .Once();
            

            // The four loads run one after another each time LoadLevel fires, and LoadLevelCommand
            // comes last, after the environment set, the character set and the terrain.
            commandBinder.Bind(GamePlayEvent.LoadLevel)
                    .InSequence()
                    .To<LoadEnvSetCommand>()
                    .To<LoadCharSetCommand>()
                    .To<LoadTerrainCommand>()
                    .To<LoadLevelCommand>();

            // Runs the same middle three loading commands as LoadLevel. Tutorial commands take the
            // place before and after them, and no LoadLevelCommand is run.
            commandBinder.Bind(GamePlayEvent.LoadTutorial)
                    .InSequence()
                    .To<LoadTutorialStartCommand>()
                    .To<LoadEnvSetCommand>()
                    .To<LoadCharSetCommand>()
                    .To<LoadTerrainCommand>()
                    .To<LoadTutorialEndCommand>();

            // A restart (the tutorial's end) checks the user and loads the save again, then inits
            // the user data into the lobby, as the start does.
            commandBinder.Bind(GamePlayEvent.RestartApp)
                    .InSequence()
                    .To<CheckUserCommand>()
                    .To<LoadUserDataCommand>()
                    .To<InitUserDataCommand>()
                    .To<SetLanguageCommand>();

            // The bindings from here on map one event to one command, with no sequence and no
            // Once, so every dispatch runs its command.
            commandBinder.Bind(GamePlayEvent.ClearLevel)
                    .To<ClearLevelCommand>();

            commandBinder.Bind(SystemEvent.OpenLobby)
                    .To<OpenLobbyCommand>();

            commandBinder.Bind(GamePlayEvent.Pause)
                    .To<PauseCommand>();

            commandBinder.Bind(GamePlayEvent.Resume)
                    .To<ResumeCommand>();

            commandBinder.Bind(GamePlayEvent.AbortMission)
                .To<AbortMissionCommand>();

            commandBinder.Bind(GamePlayEvent.TryAgain)
                .To<TryAgainCommand>();

            commandBinder.Bind(GamePlayEvent.CalculateGrenade)
                .To<CalculateGrenadeCommand>();

            commandBinder.Bind(SystemEvent.OpenMissionScreen)
                    .To<OpenMissionScreenCommand>();

            commandBinder.Bind(SystemEvent.Quit)
                    .To<QuitCommand>();

            commandBinder.Bind(BaseGameEvent.SaveGame)
                    .To<SaveCommand>();

            // Offline, the settings the server would be sent are kept with the save.
            commandBinder.Bind(ServerEvent.ChangeSettings)
                    .To<SaveCommand>();

            commandBinder.Bind(SystemEvent.RateUsRequest)
                    .To<RateUsRequestCommand>();

            commandBinder.Bind(GamePlayEvent.LevelUp)
                    .To<PlayerLevelUpCommand>();

            commandBinder.Bind(GamePlayEvent.SetTimescale)
                    .To<SetTimescaleCommand>();

            // A wallet shortfall leads to the purchase screen through OpenPurchaseCommand.
            commandBinder.Bind(WalletEvent.NotEnough)
                    .To<OpenPurchaseCommand>();

            commandBinder.Bind(GamePlayEvent.Map)
                    .To<MapCommand>();

            // ServerEvent is not among the bridged enums, so BuyItem and UpgradeTrooper dispatches
            // reach only the commands bound in this context.
            commandBinder.Bind(ServerEvent.BuyItem)
                .To<LocalBuyItemCommand>();

            commandBinder.Bind(ServerEvent.UpgradeTrooper)
                .To<UpgradeTrooperSkillCommand>();

            // Bullet and coin purchases are GamePlayEvent keys, and GamePlayEvent is bridged, so a
            // dispatch from another context can also run these commands.
            commandBinder.Bind(GamePlayEvent.PurchaseBullet)
                .To<LocalPurchaseBulletCommand>();

            commandBinder.Bind(GamePlayEvent.PurchaseCoin)
                .To<LocalPurchaseCoinCommand>();

        }

        /// <summary>
        /// Bridges every value of the enum T. T has no enum constraint, so passing a type that is
        /// not an enum makes Enum.GetValues throw ArgumentException while mapBindings runs.
        /// </summary>
        private void CrossContextEvent<T>()
        {
            var values = Enum.GetValues(typeof(T));

            foreach (var val in values)
            {
                // Each boxed enum value becomes a bridge key; for GamePlayEvent this covers
                // LoadLevel, Pause and every other member of that enum.
                crossContextBridge.Bind(val);
            }
        }
    }
}
