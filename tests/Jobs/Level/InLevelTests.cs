// Tests of the jobs inside a level: the level is reached as a player reaches it (lobby -> map ->
// level 1 -> team -> start), and a bare LevelBootstrap root stands in for the level scene's root
// (level scenes are not written). What the level scene's own objects would send (the chopper's
// CreateTeam, the spawner's TeamCreated, a death, an arrival) is dispatched as they send it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Bootstrap;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Hostage;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Save;
using Example;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.Level
{
    /// <summary>
    /// Tests that call StartLevel or SquadFalls reach a real level through the lobby. The sensor,
    /// bullet and hostage tests only call Engine.Reset on a new folder and build their objects by
    /// hand. xUnit makes a new instance for each test, so _root starts as "Main" every time.
    /// </summary>
    public class InLevelTests
    {
        // The boot scene's root: "Main" offline, "Server" online.
        private string _root = "Main";

        /// <summary>
        /// This is built from _root on every read, so screen paths follow the scene that StartLevel
        /// chose. A path read before StartLevel runs would point under "Main".
        /// </summary>
        private string Screens => _root + "/ScreenManager/Screens/";

        private string Hud => Screens + "HudScreen(Clone)";

        private static IEventDispatcher Dispatcher => MVCSContext.firstContext.dispatcher;

        // Runs until that screen is up and its view has registered.
        private static void Opens(string screen)
        {
            // RunUntil reports whether the condition came true, so a screen that never opens fails
            // with its name. The two extra steps give the view the registration time the helper's
            // comment asks for.
            Assert.True(Play.RunUntil(() => Play.Current == screen), screen + " did not open");
            Play.Run(2);
        }

        // Lobby -> map -> level 1 -> team -> start, then the level root once the level scene has
        // loaded; returns when the HUD is up.
        private GameObject StartLevel(string scene = "Main")
        {
            // _root is set before anything else, so the Hud and Screens paths used afterwards
            // point into the chosen scene.
            _root = scene;
            // One folder serves both the first start and BootToLobby, so the lobby boot begins
            // from whatever that first start left in it.
            var folder = Play.NewFolder();
            if (scene == "Server")
            {
                // The device's first start registers it and runs the tutorial.
                Engine.Reset(folder);
                // The device is registered with the backend before the scene loads. The 300 steps
                // then give that first start and its tutorial time to run.
                GameServer.Backend.Register();
                SceneManager.LoadScene(scene);
                Play.Run(300);
            }
            Play.BootToLobby(scene, folder);
            // This is the bare level root that the header describes. Tests hang level objects
            // under it with AddToLevel and SpawnSquad.
            var level = Play.StartLevel(scene).gameObject;
            Opens("HudScreen");
            return level;
        }

        // Stands in for the level's TrooperSpawner: a trooper object per assigned trooper (under the
        // level root when given, as the spawner places them), with the parts of its template that a
        // revive or a death touches, then TeamCreated.
        private static void SpawnSquad(GameObject level = null)
        {
            // There is one trooper per assigned entry. With nobody assigned, no object is made,
            // but TeamCreated is still sent with a TeamCount of 0.
            foreach (var assigned in Play.Get<ITeamModel>().AssignedList)
            {
                var trooper = new GameObject(assigned.PlayerTrooper.TrooperKey);
                trooper.SetActive(false);
                // When no level is given, SetParent(null) leaves the trooper at the scene root.
                trooper.transform.SetParent(level?.transform);
                var view = trooper.AddComponent<Assets.Scripts.Project.Entity.Trooper.Trooper>();
                view.Vo = assigned;
                view.MapIcon = new GameObject("MapIcon");
                trooper.AddComponent<DamageTaker>();
                view.SetAbility(new AbilityVo { Armor = 100 });
                trooper.AddComponent<FireBehaviour>();
                trooper.AddComponent<NavMeshAgent>();
                trooper.AddComponent<SphereCollider>();
                trooper.AddComponent<Animator>();
                var sensor = new GameObject("Sensor");
                sensor.transform.SetParent(trooper.transform);
                sensor.AddComponent<SphereCollider>();
                sensor.AddComponent<TrooperSensor>();
                var icon = new GameObject("CaptainIcon");
                icon.transform.SetParent(trooper.transform);
                // The captain icon view and the MeshRenderer it drives sit on the same child
                // object.
                icon.AddComponent<CaptainIconView>().CaptainIcon = icon.AddComponent<MeshRenderer>();
                trooper.SetActive(true);
                // These vo fields are set only after activation, so the HUD and any later death or
                // revive read a live object at full health.
                assigned.TrooperObject = trooper;
                assigned.NormalizedHealth = 1f;
            }
            // One step lets the new troopers run their first frame before the team is counted.
            Play.Run(1);
            // As the spawner counts the squad and the chopper's GetOff marks the level camera ready.
            var game = Play.Get<IGameModel>();
            game.TeamCount = Play.Get<ITeamModel>().AssignedList.Count;
            game.LevelCameraReady = true;
            // TeamCount and LevelCameraReady are set before this dispatch, so listeners of
            // TeamCreated see the finished squad.
            Dispatcher.Dispatch(TrooperEvent.TeamCreated);
            Play.Run(60);
        }

        // Adds a level object under the level root, its fields set before it wakes.
        private static T AddToLevel<T>(GameObject level, System.Action<T> setUp = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            // The object stays inactive while the component is added so that setUp can fill its
            // fields before Awake runs on activation.
            go.SetActive(false);
            go.transform.SetParent(level.transform);
            var component = go.AddComponent<T>();
            setUp?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>
        /// The listener is never removed, so the list keeps gathering every payload of that event
        /// until the test ends. Each entry is the event's data, not the event itself.
        /// </summary>
        private static List<object> Record(object evt)
        {
            var seen = new List<object>();
            Dispatcher.AddListener(evt, (IEvent e) => seen.Add(e.data));
            return seen;
        }

        [Fact]
        public void LevelLoadedMakesThePoolsAndOpensTheHud()
        {
            StartLevel();

            // FindObjectsOfType counts across all loaded scenes. Any other Bullet, Grenade,
            // ScoreFlyer or Bubble alive at this point would change these counts.
            Assert.Equal(50, Object.FindObjectsOfType<Bullet>().Length);
            Assert.Equal(6, Object.FindObjectsOfType<Grenade>().Length);
            Assert.Equal(15, Object.FindObjectsOfType<ScoreFlyer>().Length);
            Assert.Equal(3, Object.FindObjectsOfType<Bubble>().Length);
            Assert.Equal("HudScreen", Play.Current);
        }
    
        [Fact]
        public void HudShowsTheSquadTheQuestMessageAndTheTimer()
        {
            StartLevel();
            // Recording starts before the squad and the timer, so no TimeOut sent later can be
            // missed.
            var timeOuts = Record(GamePlayEvent.TimeOut);

            SpawnSquad();
            Dispatcher.Dispatch(GamePlayEvent.ShowQuestMessage, new QuestMessage("ClearTheRoad", false, 0));
            // The HUD sends TimeOut once less than a second is left.
            Dispatcher.Dispatch(GamePlayEvent.StartTimer, 3f);
            Play.Run(60);

            var names = Play.Get<ITeamModel>().AssignedList.Count;
            Assert.Equal(3, names);
            for (var i = 1; i <= 3; i++)
            {
                // Slots Char1 to Char3 carry the three assigned troopers. Each shows a name and
                // keeps its Revive button hidden while that trooper lives.
                Assert.True(Play.Find(Hud + "/Chars/Char" + i).activeSelf);
                Assert.NotEmpty(Play.Text(Hud + "/Chars/Char" + i + "/NameLayer/Name"));
                Assert.False(Play.Find(Hud + "/Chars/Char" + i + "/Revive").activeSelf);
            }
            // The HUD has a fourth slot, which stays hidden when only three troopers are assigned.
            Assert.False(Play.Find(Hud + "/Chars/Char4").activeSelf);
            Assert.True(Play.Find(Hud + "/Pause").activeSelf);
            Assert.True(Play.Find(Hud + "/Map").activeSelf);
            Assert.Equal("Clear the road<sprite name=checkbox_False>", Play.Text(Hud + "/QuestListItem/Message"));
            Assert.True(Play.Find(Hud + "/ClockPanel").activeSelf);
            Assert.Empty(timeOuts);

            Play.Run(90);
            Assert.Single(timeOuts);
        }

        [Fact]
        public void PauseStopsTimeAndResumeGivesTheHudBackWithItsTimer()
        {
            StartLevel();
            SpawnSquad();
            // Recording starts after SpawnSquad here, because only the timer's TimeOut matters.
            var timeOuts = Record(GamePlayEvent.TimeOut);
            // The timer runs for 30 steps, then 120 paused steps, then 150 more. TimeOut must wait
            // until after the resume, so the paused steps cannot count toward it.
            Dispatcher.Dispatch(GamePlayEvent.StartTimer, 4f);
            Play.Run(30);

            Play.Tap(Hud, "OnPauseClick");
            Opens("PauseScreen");
            Assert.Equal(0f, Time.timeScale);
            Play.Run(120);

            Play.Tap(Screens + "PauseScreen(Clone)", "OnResumeClick");
            Opens("HudScreen");
            Assert.Equal(1f, Time.timeScale);
            Play.Run(30);
            Assert.True(Play.Find(Hud + "/Chars/Char1").activeSelf);
            Assert.True(Play.Find(Hud + "/ClockPanel").activeSelf);
            Assert.Empty(timeOuts);
            Play.Run(120);
            Assert.Single(timeOuts);
        }

        [Fact]
        public void PauseQuitGoesToTheLobbyAndClearsTheLevel()
        {
            StartLevel();
            // Quitting needs no squad, so none is spawned.
            Play.Tap(Hud, "OnPauseClick");
            Opens("PauseScreen");

            Play.Tap(Screens + "PauseScreen(Clone)", "OnQuitGameClick");

            Opens("LobbyScreen");
            Play.Run(60);
            Assert.Equal("Lobby", SceneManager.GetSceneByName("Lobby").name);
            Assert.Null(SceneManager.GetSceneByName("Level1").name);
            Assert.Empty(Play.Get<ITeamModel>().AssignedList);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void PauseTryAgainAsksThenPaysAndReloadsTheLevel()
        {
            StartLevel();
            var wallet = Play.Get<IWalletModel>();
            var bullets = wallet.GetBalance(CurrencyType.Bullet);
            var loads = Record(GamePlayEvent.LoadLevel);
            Play.Tap(Hud, "OnPauseClick");
            Opens("PauseScreen");

            Play.Tap(Screens + "PauseScreen(Clone)", "OnTryAgainClick");
            // The confirm panel sits under Panels rather than Screens, so its path is built from
            // _root directly.
            Assert.True(Play.RunUntil(() => Play.Find(_root + "/ScreenManager/Panels/ConfirmPanel(Clone)") != null));
            Play.Run(2);
            Assert.Equal("Restart the mission for 50?", Play.Text(_root + "/ScreenManager/Panels/ConfirmPanel(Clone)/Description"));
            // Nothing reloads before the player confirms.
            Assert.Empty(loads);
            Play.Tap(_root + "/ScreenManager/Panels/ConfirmPanel(Clone)", "OnConfirmClick");

            Assert.True(Play.RunUntil(() => loads.Count == 1));
            Assert.Equal(bullets - 50, wallet.GetBalance(CurrencyType.Bullet));
            Assert.Equal(3, Play.Get<ITeamModel>().AssignedList.Count);
            // Level1 comes back under its name once the reload has gone through.
            Assert.True(Play.RunUntil(() => SceneManager.GetSceneByName("Level1").name == "Level1"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void MapSellsGrenadesKeptOverTheSettingsAndDropsThemOnResume()
        {
            StartLevel();
            SpawnSquad();
            var wallet = Play.Get<IWalletModel>();
            var coins = wallet.GetBalance(CurrencyType.Coin);
            // This records the drop event under the name the code uses, SendCollectibleForPachute.
            var drops = Record(GamePlayEvent.SendCollectibleForPachute);
            var map = Screens + "MapScreen(Clone)";

            Play.Tap(Hud, "OnMapClick");
            Opens("MapScreen");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Destroy the fuel tanks", Play.Text(map + "/Objectives/Objective1/Label"));
            Assert.Equal("Go to the extraction point", Play.Text(map + "/Objectives/Objective2/Label"));
            Assert.Equal("500<sprite name=coin_white>", Play.Text(map + "/Grenade/Price"));

            Play.Tap(map, "OnBuyGrenadeClick");
            Assert.Equal("1", Play.Text(map + "/Grenade/Count"));
            // Going to the settings screen and back keeps the grenades already bought. The count
            // goes on from 1 to 2 rather than starting over.
            Play.Tap(map, "OnSettingClick");
            Opens("SettingsScreen");
            Play.Tap(Screens + "SettingsScreen(Clone)", "OnBackClick");
            Opens("MapScreen");
            Play.Tap(map, "OnBuyGrenadeClick");
            Assert.Equal("2", Play.Text(map + "/Grenade/Count"));

            Assert.Equal(coins - 1000, wallet.GetBalance(CurrencyType.Coin));
            // The saved player data already shows the coin loss while the map is still open,
            // before the player goes back.
            Assert.Equal(coins - 1000, Play.Saved().Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Coin).Amount);

            Play.Tap(map, "OnBackClick");
            Opens("HudScreen");
            Assert.Equal(1f, Time.timeScale);
            // Both grenades arrive in a single drop event whose CollectItemData carries a Count of
            // 2, sent when the HUD comes back.
            Assert.Equal(2, ((CollectItemData)drops.Single()).Count);
        }

        [Fact]
        public void GrenadeSlotHoldsTheGrenadesAndOpensTheMapWhenEmpty()
        {
            StartLevel();
            SpawnSquad();
            var slot = Play.At<GameplayUiDragger>(Hud + "/SlotBomb");
            // At the start, the slot's count matches the wallet's Grenade balance.
            Assert.Equal(Play.Get<IWalletModel>().GetBalance(CurrencyType.Grenade), slot.GrenadeCount);
            slot.Camera = new GameObject("LevelCamera").AddComponent<Camera>();
            slot.OnBeginDrag(null);

            // The count is zeroed on the game model, not in the wallet, while a drag is under way.
            // UpdateUiDragger tells the slot to pick up the new count.
            Play.Get<IGameModel>().GrenadeCount = 0;
            Dispatcher.Dispatch(GamePlayEvent.UpdateUiDragger);
            // The drag going on then ends all the same, throwing nothing.
            slot.OnEndDrag(null);
            // Once the drag ends on an empty slot, its Item is hidden and DraggerRunning is
            // cleared.
            Assert.False(Play.Find(Hud + "/SlotBomb/Item").activeSelf);
            Assert.False(Play.Get<IGameModel>().DraggerRunning);
            // Pressing the empty slot opens the map instead of starting a drag.
            slot.OnPointerDown(null);

            Opens("MapScreen");
        }

        [Fact]
        public void MapSellsGrenadesOnlineOneAtATime()
        {
            StartLevel("Server");
            SpawnSquad();
            // The backend's state file is read before buying, so the change made by both buys can
            // be measured on the server side.
            var coins = ServerCoins();
            var map = Screens + "MapScreen(Clone)";

            Play.Tap(Hud, "OnMapClick");
            Opens("MapScreen");
            Assert.Equal("500<sprite name=coin_white>", Play.Text(map + "/Grenade/Price"));
            Play.Tap(map, "OnBuyGrenadeClick");
            Play.Tap(map, "OnBuyGrenadeClick");
            Play.Run(60);

            Assert.Equal(coins - 1000, ServerCoins());
            Assert.Equal(coins - 1000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }

        private static int ServerCoins()
        {
            // The state file is parsed fresh on every call. The JSONPath filter selects Coin
            // groups across all accounts, and Single throws unless exactly one matches.
            var state = JObject.Parse(File.ReadAllText(GameServer.Backend.StatePath));
            return (int)state.SelectTokens("Accounts[*].Player.Wallet.GroupList[?(@.CurrencyType == 'Coin')]").Single()["Amount"];
        }

        // The whole squad falls, as TrooperMediator reports each death and then the fail.
        private void SquadFalls()
        {
            // SquadFalls starts its own level, so the tests that use it must not call StartLevel
            // first.
            StartLevel();
            SpawnSquad();
            foreach (var assigned in Play.Get<ITeamModel>().AssignedList)
            {
                // IsDead and NormalizedHealth are set on the vo before Damaged is sent, so whoever
                // handles Damaged reads the trooper as already dead.
                assigned.IsDead = true;
                assigned.NormalizedHealth = 0f;
                Dispatcher.Dispatch(TrooperEvent.Damaged, assigned.PlayerTrooper.TrooperKey);
            }
            // Failed comes only after every death. The Char1 Revive button must then be showing,
            // since the revive tests tap it.
            Dispatcher.Dispatch(GamePlayEvent.Failed);
            Assert.True(Play.Find(Hud + "/Chars/Char1/Revive").activeSelf);
        }

        [Fact]
        public void ReviveByRewardedAdCancelsTheFail()
        {
            SquadFalls();
            var team = Play.Get<ITeamModel>();

            Play.Tap(Hud + "/Chars/Char1", "OnRevive");
            // The 400 steps give the rewarded revive flow time to finish before its results are
            // checked.
            Play.Run(400);

            Assert.Equal("HudScreen", Play.Current);
            // Only the first trooper is revived. It comes back with full health, and time runs at
            // normal speed again.
            var revived = team.AssignedList[0];
            Assert.False(revived.IsDead);
            Assert.Equal(1f, revived.NormalizedHealth);
            Assert.True(Play.Get<IGameModel>().ReviveUsed);
            Assert.False(Play.Find(Hud + "/Chars/Char1/Revive").activeSelf);
            // Char2 is still dead, yet its Revive button is hidden. Once ReviveUsed is set, the
            // other cards offer no revive.
            Assert.False(Play.Find(Hud + "/Chars/Char2/Revive").activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ReviveAdCutShortOrUnshownRevivesOnlyWhomItRewards()
        {
            SquadFalls();
            var team = Play.Get<ITeamModel>();

            // The ad closed before its end gives no reward: no one is revived, and the pause that
            // an ad holds off works again.
            Assert.Null(Host.Tap(Hud + "/Chars/Char1", "OnRevive", null));
            // Hiding the rewarded ad closes it before its end. That gives no reward and clears
            // AdActive.
            Play.Get<IAdService>().Hide("Rewarded");
            Assert.True(team.AssignedList[0].IsDead);
            Assert.False(Play.Get<IGameModel>().AdActive);

            // Two cards tapped at once: the second ad can't show while the first plays.
            Assert.Null(Host.Tap(Hud + "/Chars/Char1", "OnRevive", null));
            // The second tap comes while the first ad is still playing. Only the first card's
            // trooper ends up revived.
            Assert.Null(Host.Tap(Hud + "/Chars/Char2", "OnRevive", null));
            Play.Run(60);
            Assert.False(team.AssignedList[0].IsDead);
            Assert.True(team.AssignedList[1].IsDead);
        }

        [Fact]
        public void QuestsRunInOrderToTheExtractionAndTheLevelCompletes()
        {
            var level = StartLevel();
            var completed = Record(GamePlayEvent.LevelCompleted);
            // The extraction point gets its Model before it wakes, as AddToLevel allows.
            AddToLevel<ExtractionPoint>(level, e => e.Model = new GameObject("Model"));
            // The second QuestObjects entry has no MetaKey. It is paired with the second quest,
            // the GoTo.
            var quests = AddToLevel<QuestManager>(level, q => q.QuestObjects = new[]
            {
                new QuestObjects { MetaKey = "DestroyFuelTanks", Dialogs = new List<QuestDialog>() },
                new QuestObjects { Dialogs = new List<QuestDialog>() }
            });
            var list = Play.Get<IMissionModel>().CurrentLevel.QuestList;
            // Level 1's quests, read from the mission model, are a Destroy followed by a GoTo.
            Assert.Equal(new[] { QuestType.Destroy, QuestType.GoTo }, list.Select(q => q.Type));

            // The chopper lets the squad off; the first quest's objects report themselves.
            Dispatcher.Dispatch(TrooperEvent.CreateTeam);
            // Both objects born here belong to the Destroy quest. Destroying FuelTank alone leaves
            // it open, and it completes only once Mast is destroyed too.
            Dispatcher.Dispatch(GamePlayEvent.DestroyObjectBorn, "FuelTank");
            Dispatcher.Dispatch(GamePlayEvent.DestroyObjectBorn, "Mast");
            // Arriving at the extraction point before its quest counts for nothing.
            Dispatcher.Dispatch(GamePlayEvent.EnteredTrooper, "ExtractionPoint");
            Dispatcher.Dispatch(GamePlayEvent.DestroyedObject, "FuelTank");
            Assert.False(list[0].IsCompleted);
            Dispatcher.Dispatch(GamePlayEvent.DestroyedObject, "Mast");
            Assert.True(list[0].IsCompleted);

            Play.Run(200);
            // By now the QuestManager has been given its QuestManagerMediator.
            Assert.True(quests.GetComponent<QuestManagerMediator>() != null);
            Assert.False(list[1].IsCompleted);
            Dispatcher.Dispatch(GamePlayEvent.EnteredTrooper, "ExtractionPoint");
            Assert.True(list[1].IsCompleted);
            Assert.Empty(completed);

            Play.Run(200);
            Assert.Single(completed);
        }

        [Fact]
        public void DefendAfterAnotherQuestStartsTheTimerWhenItsTurnComes()
        {
            var level = StartLevel();
            var missions = Play.Get<IMissionModel>();
            // Level 9's quests: Destroy, then Defend; the level's timer start comes 7 s in.
            missions.CurrentLevel.QuestList = missions.GetLevelById(9).QuestList;
            var timers = Record(GamePlayEvent.StartTimer);
            AddToLevel<QuestManager>(level, q =>
            {
                q.Time = 30f;
                q.QuestObjects = new[] { new QuestObjects { MetaKey = "DestroyFuelTanks", Dialogs = new List<QuestDialog>() } };
            });
            Dispatcher.Dispatch(TrooperEvent.CreateTeam);
            // The test treats these 480 steps as past the level's own timer start. No StartTimer
            // may appear, because Defend is not yet the current quest.
            Play.Run(8 * 60);
            Assert.Empty(timers);

            Dispatcher.Dispatch(GamePlayEvent.DestroyObjectBorn, "FuelTank");
            Dispatcher.Dispatch(GamePlayEvent.DestroyedObject, "FuelTank");
            Play.Run(200);
            // Exactly one StartTimer is sent, carrying the manager's 30f, once the Destroy quest
            // completes and Defend's turn comes.
            Assert.Equal(new List<object> { 30f }, timers);
        }

        [Fact]
        public void ScoreCountsEnemiesQuestsAndCiviliansIntoTheResult()
        {
            var level = StartLevel();
            // Only a ScoreManager is added, so every score change below comes from these hand-sent
            // events.
            AddToLevel<ScoreManager>(level);

            // ScoreMultipliers: EnemyDead 100, QuestCompleted 500, CivilDead 200.
            Dispatcher.Dispatch(TrooperEvent.EnemyDied, "e1");
            Dispatcher.Dispatch(TrooperEvent.EnemyDied, "e2");
            Dispatcher.Dispatch(GamePlayEvent.CivilCount, 3);
            Dispatcher.Dispatch(TrooperEvent.CivilDied);
            // Quest completion is sent on the level root's own context rather than the first
            // context, so the score must come from listening there.
            level.GetComponent<LevelBootstrap>().context.dispatcher.Dispatch(QuestEvent.Completed);
            Dispatcher.Dispatch(GamePlayEvent.LevelCompleted);

            // With the multipliers above, the expected total reads as 2 enemies at 100, 3
            // civilians counted at 200, 1 civilian death taking back 200, and 1 quest at 500. That
            // gives 200 + 600 − 200 + 500 = 1100, stored for level 1.
            Assert.Equal(200 + 600 - 200 + 500, Play.Get<IResultModel>().GetById(1).Score);
        }

        [Fact]
        public void LevelLoadsWithACameraAtTheSceneRoot()
        {
            Play.BootToLobby();
            // A camera is placed at the scene root before the level starts. Loading must still
            // build the ScoreFlyer and Bubble pools and open the HUD.
            new GameObject("Camera").AddComponent<Camera>();
            Play.StartLevel();

            Opens("HudScreen");
            Assert.Equal(15, Object.FindObjectsOfType<ScoreFlyer>().Length);
            Assert.Equal(3, Object.FindObjectsOfType<Bubble>().Length);
        }

        [Fact]
        public void CreateTeamWithNobodyAssignedSpawnsNothing()
        {
            var level = StartLevel();
            AddToLevel<TrooperSpawner>(level);
            var created = Record(TrooperEvent.TeamCreated);
            // The team is emptied after the spawner wakes but before CreateTeam reaches it.
            Play.Get<ITeamModel>().Disband();

            Dispatcher.Dispatch(TrooperEvent.CreateTeam);

            // With nobody assigned, the spawner sends no TeamCreated at all.
            Assert.Empty(created);
        }

        [Fact]
        public void AGoneExtractionPointNoLongerCompletesTheLevel()
        {
            var level = StartLevel();
            var point = AddToLevel<ExtractionPoint>(level, e => e.Model = new GameObject("Model"));
            Object.Destroy(point.gameObject);
            Play.Run(1);
            // Recording starts only after the destroy, so only the reaction to the later
            // ReachedToExtractionPoint is checked.
            var completed = Record(GamePlayEvent.LevelCompleted);

            Dispatcher.Dispatch(GamePlayEvent.ReachedToExtractionPoint);

            Assert.Empty(completed);
        }

        [Fact]
        public void AFallenTroopersSensorStaysOff()
        {
            var level = StartLevel();
            SpawnSquad(level);
            // The second trooper is taken, parented under the level root because SpawnSquad was
            // given the level.
            var fallen = Play.Get<ITeamModel>().AssignedList[1].TrooperObject;

            // This single hit is meant to fell the trooper at once, since it is far above the 100
            // armour SpawnSquad gives.
            fallen.GetComponent<DamageTaker>().Damage(1000);

            var sensor = fallen.GetComponentInChildren<TrooperSensor>();
            // A fallen trooper's sensor must stay inactive, with its trigger collider disabled.
            Assert.False(sensor.IsActive);
            Assert.False(sensor.GetComponent<SphereCollider>().enabled);
        }

        [Fact]
        public void EnemyBaseSpawnsAPooledEnemyThatTheManagerCounts()
        {
            var level = StartLevel();
            var manager = AddToLevel<EnemyManager>(level);
            var target = new GameObject("Target");
            target.transform.position = new Vector3(20, 0, 0);
            var enemyBase = EnemyBase(manager, target);

            // Spawning is switched on before Spawn is called.
            enemyBase.Spawning = true;
            enemyBase.Spawn();

            // The spawned enemy is looked for under the manager, which is also expected to count
            // it, giving an EnemyCount of 1.
            var enemy = manager.GetComponentInChildren<Enemy>();
            Assert.NotNull(enemy);
            Assert.Equal(1, manager.EnemyCount);
            Play.Run(60);
            Assert.True(enemy.transform.position.x > 1);
        }

        // A base (its door at its own place) releasing one enemy, under the manager, and a pool of
        // one enemy built as the EnemyTemp prefab would be: the parts Wake and Spawn use, a sensor
        // child and an animator.
        private static EnemyBase EnemyBase(EnemyManager manager, GameObject target)
        {
            // The level scene's pool parent.
            var poolable = new GameObject("PoolableManager");
            Enemy.Pool(1);
            foreach (Transform pooled in poolable.transform)
            {
                // The pooled enemies are given here the parts that Wake and Spawn use, plus a
                // sensor child.
                pooled.gameObject.AddComponent<NavMeshAgent>();
                pooled.gameObject.AddComponent<MoveBehaviour>();
                pooled.gameObject.AddComponent<DamageTaker>();
                pooled.gameObject.AddComponent<FireBehaviour>();
                pooled.gameObject.AddComponent<Animator>();
                var sensor = new GameObject("Sensor");
                sensor.transform.SetParent(pooled);
                sensor.AddComponent<SphereCollider>();
                sensor.AddComponent<EnemySensor>();
            }
            var go = new GameObject("EnemyBase");
            // The base stays inactive until Door, EnemyCount and Targets are set, so it wakes with
            // them in place.
            go.SetActive(false);
            go.transform.SetParent(manager.transform);
            var enemyBase = go.AddComponent<EnemyBase>();
            enemyBase.Door = go.transform;
            enemyBase.EnemyCount = 1;
            enemyBase.Targets = new List<GameObject> { target };
            go.SetActive(true);
            // One step lets the base finish waking before the caller switches Spawning on.
            Play.Run(1);
            return enemyBase;
        }

        // Sensors count their thinking passes in place of aiming, moving and firing.
        private class CountingTrooperSensor : TrooperSensor
        {
            public int Passes;
            protected override void Look() { Passes++; }
            protected override void KeepDistance() { }
            protected override void KillHim() { }
        }

        /// <summary>
        /// This is the enemy-side twin of the trooper sensor counter, counting Look passes in the
        /// same way.
        /// </summary>
        private class CountingEnemySensor : EnemySensor
        {
            public int Passes;
            protected override void Look() { Passes++; }
            protected override void KeepDistance() { }
            protected override void KillHim() { }
        }

        // A sensor (a trigger of that radius) on a child of a body that can die.
        private static T Sensor<T>(string body, float radius) where T : Component
        {
            // The owner carries a DamageTaker so the body can die. The trigger and the sensor sit
            // on a child.
            var owner = new GameObject(body);
            owner.AddComponent<DamageTaker>();
            var sensor = new GameObject("Sensor");
            sensor.transform.SetParent(owner.transform);
            var trigger = sensor.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = radius;
            // The component returned is on the child "Sensor", not on the owner.
            return sensor.AddComponent<T>();
        }

        // Something with that tag walking in at that place: a collider on a kinematic body.
        private static GameObject Arrives(string tag, Vector3 position)
        {
            // Unity throws when a tag is set that the project does not define. Every tag used here
            // ("EnemyTrooper", "Trooper", "Ground") must be declared.
            var go = new GameObject(tag) { tag = tag };
            go.transform.position = position;
            go.AddComponent<SphereCollider>();
            // Unity sends trigger messages only when at least one of the two colliders has a
            // Rigidbody. The kinematic body makes the arrival seen without physics moving it.
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<DamageTaker>();
            // The 30 steps give the sensor time to register the arrival before the next one comes.
            Play.Run(30);
            return go;
        }

        [Fact]
        public void TrooperSensorThinksInOneLoopAtTheNearestEnemysRate()
        {
            Engine.Reset(Play.NewFolder());
            var sensor = Sensor<CountingTrooperSensor>("Trooper", 40);
            // The trooper sensor is switched on by hand. The enemy sensor in the next test is not.
            sensor.IsActive = true;
            Play.Run(1);

            // Three enemies walk in one after another, the last one far off.
            Arrives("EnemyTrooper", new Vector3(5, 0, 0));
            Arrives("EnemyTrooper", new Vector3(0, 0, 5));
            Arrives("EnemyTrooper", new Vector3(30, 0, 0));
            // Passes are counted only from here, once all three are in range.
            var passes = sensor.Passes;
            Play.Run(60);

            // The 60 steps must yield 7 to 12 passes. The test's claim is that the sensor thinks
            // in one loop, however many enemies are in range.
            Assert.InRange(sensor.Passes - passes, 7, 12);
        }

        [Fact]
        public void EnemySensorThinksInOneLoop()
        {
            Engine.Reset(Play.NewFolder());
            var sensor = Sensor<CountingEnemySensor>("Enemy", 22);
            Play.Run(1);

            Arrives("Trooper", new Vector3(5, 0, 0));
            Arrives("Trooper", new Vector3(0, 0, 5));
            Arrives("Trooper", new Vector3(-5, 0, 0));
            var passes = sensor.Passes;
            Play.Run(60);

            // Three troopers, each 5 units off inside the 22 radius, must still yield 7 to 12
            // passes in 60 steps.
            Assert.InRange(sensor.Passes - passes, 7, 12);
        }

        [Fact]
        public void BulletInTwoGroundCollidersAtOnceGoesBackToThePoolOnce()
        {
            Engine.Reset(Play.NewFolder());
            Bullet.Pool(0);
            var go = new GameObject("Bullet");
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<TrailRenderer>();
            var bullet = go.AddComponent<Bullet>();
            bullet.ImpactEffect = new GameObject("ImpactEffect");
            bullet.ImpactEffect.AddComponent<ParticleSystem>();
            bullet.StyleMap = new[] { new BulletStyle { Gradient = new Gradient() } };
            Play.Run(1);
            Bullet.Return(go);
            // Two pieces of ground overlap where the shot starts.
            new GameObject("Ground") { tag = "Ground" }.AddComponent<SphereCollider>();
            new GameObject("Ground") { tag = "Ground" }.AddComponent<SphereCollider>();
            var gunPoint = new GameObject("GunPoint").transform;

            // The 2 steps let the shot hit the overlapping grounds and go back to the pool.
            Bullet.Get(gunPoint, 10, 1, 0, BulletType.Trooper, "", SkillType.Red);
            Play.Run(2);

            Assert.NotNull(Bullet.Get(gunPoint, 10, 1, 0, BulletType.Trooper, "", SkillType.Red));
            // The first Get takes the single entry and the second finds none. A bullet returned
            // twice would have made this second Get succeed.
            Assert.Null(Bullet.Get(gunPoint, 10, 1, 0, BulletType.Trooper, "", SkillType.Red));
        }

        // A captured hostage with its sensor (a trigger) at that place.
        private static Hostage HostageAt(Vector3 position)
        {
            var go = new GameObject("Hostage");
            // The hostage stays inactive until its sensor child and parts are in place.
            go.SetActive(false);
            go.transform.position = position;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<MoveBehaviour>();
            go.AddComponent<DamageTaker>();
            go.AddComponent<Animator>();
            // The kinematic body lets the trigger on the sensor child report arrivals.
            go.AddComponent<Rigidbody>().isKinematic = true;
            var sensor = new GameObject("Sensor");
            sensor.transform.SetParent(go.transform);
            sensor.transform.localPosition = Vector3.zero;
            sensor.AddComponent<SphereCollider>().isTrigger = true;
            sensor.AddComponent<HostageSensor>();
            var hostage = go.AddComponent<Hostage>();
            go.SetActive(true);
            return hostage;
        }

        [Fact]
        public void ARescuedHostageDoesNotRescueAnother()
        {
            Engine.Reset(Play.NewFolder());
            var first = HostageAt(Vector3.zero);
            // The second hostage stands 50 units away, far enough that the first rescue does not
            // reach it.
            var second = HostageAt(new Vector3(50, 0, 0));
            Play.Run(1);

            // A trooper arriving at the origin rescues the first hostage.
            Arrives("Trooper", Vector3.zero);
            Assert.True(first.IsRescued);

            // The rescued hostage walks up to the other one.
            first.transform.position = new Vector3(50, 0, 0);
            Play.Run(2);
            Assert.False(second.IsRescued);
        }
}
}
