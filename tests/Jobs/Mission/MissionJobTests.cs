// Tests of the lobby-to-mission jobs as a player runs them: the top bar, the lobby's taps (the
// start button, and the mission table and a trooper through the lobby camera's ray), the mission
// map with its level buttons and pages, the team screen, and starting a mission through the load
// chain offline and online, or not starting it when the wallet can't pay.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Service.Save;
using Example;
using GameServer;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Jobs.Mission
{
    /// <summary>
    /// Each test boots to the lobby itself through Play, and the helpers below reach screens
    /// through the _screens prefix. That prefix is reassigned in the online test.
    /// </summary>
    public class MissionJobTests
    {
        /// <summary>
        /// Not readonly: the online test switches it to the "Server" root before OpenTeam, so
        /// Button, OpenMap and OpenTeam follow that root from then on.
        /// </summary>
        private string _screens = "Main/ScreenManager/Screens/";

        // Every screen change the game asks for from now on, in order.
        private static List<string> ScreenRequests()
        {
            // The caller keeps this list and asserts on it later; it holds only requests
            // dispatched after this call, in the order they arrive.
            var requests = new List<string>();
            MVCSContext.firstContext.dispatcher.AddListener(ScreenEvent.ChangeScreen, (IEvent e) => requests.Add((string)e.data));
            return requests;
        }

        // A finger's tap on that object as the lobby camera sees it.
        private static void Click(string path)
        {
            // A non-null result from Host.Click fails the test at the tap itself rather than at a
            // later assertion.
            Assert.Null(Host.Click(path, 0));
        }

        private LevelButtonView Button(int index)
        {
            // The index is the button's position in the container, not a level id: after one page
            // forward, Level1 has Id 4.
            return Play.At<LevelButtonView>(_screens + "LevelScreen(Clone)/Container/Level" + index);
        }

        // The start button of the lobby (once its view has started), until the map's buttons are shown.
        private void OpenMap()
        {
            Play.Run(2);
            Play.Tap(_screens + "LobbyScreen(Clone)", "OnGameStartClicked");
            Assert.True(Play.RunUntil(() => Play.Current == "LevelScreen"));
            // Waits for the view's blocked flag to clear before any map tap is tried, then gives
            // the screen 60 more frames.
            Assert.True(Play.RunUntil(() => !Play.At<LevelScreenView>(_screens + "LevelScreen(Clone)").blocked));
            Play.Run(60);
        }

        // Level 1 picked on the map (select, then go on), until the team screen is up.
        private void OpenTeam()
        {
            OpenMap();
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level1", "OnClick");
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level1", "OnClick");
            Assert.True(Play.RunUntil(() => Play.Current == "TeamScreen"));
            Play.Run(2);
        }

        private static bool LevelSceneLoaded(int id)
        {
            // A non-null scene name is taken as the level scene being loaded.
            return SceneManager.GetSceneByName("Level" + id).name != null;
        }

        [Fact]
        public void TopBarShowsTheWalletAndLevelAndOpensTheShopsAndSettings()
        {
            Play.BootToLobby();
            // A fresh boot starts with 2000 bullets, 100000 coins and player level 1.
            Assert.Equal("2000", Play.Text("Main/TopBar/Bullet/Label"));
            Assert.Equal("100000", Play.Text("Main/TopBar/Coin/Label"));
            Assert.Equal("1", Play.Text("Main/TopBar/Profile/LevelLabel"));

            // 2000 − 30 = 1970; the label follows the withdrawal with no event sent by the test.
            Play.Get<IWalletModel>().Withdraw(new CurrencyVo { Type = CurrencyType.Bullet, Amount = 30 });
            Assert.Equal("1970", Play.Text("Main/TopBar/Bullet/Label"));

            // PlayerData: 200 XP leaves level 1, so 100 XP fills half the bar.
            Play.Get<IPlayerModel>().Player.Xp = 100;
            // Writing Xp alone is not relied on to refresh the bar; the test dispatches XpChanged
            // itself.
            MVCSContext.firstContext.dispatcher.Dispatch(PlayerEvent.XpChanged);
            // The slider is in percent: 100 of 200 XP gives 50.
            Assert.Equal(50f, Play.At<Slider>("Main/TopBar/Profile/XpBar").value);

            var requests = ScreenRequests();
            Play.Tap("Main/TopBar", "OnCoinClick");
            Play.Tap("Main/TopBar", "OnMedalClick");
            Play.Tap("Main/TopBar", "OnSettingsClicked");
            // The medal button asks for the bullet shop. The requests arrive in tap order.
            Assert.Equal(new[] { "CoinShopScreen", "BulletShopScreen", "SettingsScreen" }, requests);
        }

        [Fact]
        public void LobbyTapsOnTheMissionTableAndATrooperOpenTheMapAndTheTrooperScreen()
        {
            Play.BootToLobby();
            var requests = ScreenRequests();
            // The first lobby trooper found; Click needs its path, so that path is built from the
            // slot's name and the trooper's name.
            var trooper = Play.Find("Lobby/Lobby/Slots").GetComponentsInChildren<Assets.Scripts.Project.View.Lobby.LobbyTrooperView>()[0];
            Click("Lobby/Lobby/Slots/" + trooper.transform.parent.name + "/" + trooper.name);
            Assert.Equal(new[] { "TrooperScreen" }, requests);
            // The selection is the team model's own entry for that key, not a copy.
            Assert.Same(Play.Get<ITeamModel>().GetByKey(trooper.Vo.TrooperKey), Play.Get<ITeamModel>().Selected);
            // Opened from the lobby, the trooper screen is not in its squad-select mode; opened
            // from a team slot, it is.
            Assert.False(Play.Get<IGameModel>().ShowActiveSellectTrooper);

            // A second boot gets back to the lobby from the trooper screen.
            Play.BootToLobby();
            Click("Lobby/MissionTable");
            Assert.True(Play.RunUntil(() => Play.Current == "LevelScreen"));
        }

        [Fact]
        public void MapButtonsShowLocksStarsAndSelectionAndTheLevelIsPickedOnTheSecondTap()
        {
            Play.BootToLobby();
            var player = Play.Get<IPlayerModel>().Player;
            // Level 3 loses its result and level 2 is set to two stars. The result model is then
            // reset and loaded again, so it rebuilds from the edited player results.
            player.Results.RemoveAll(r => r.LevelId == 3);
            player.Results.Single(r => r.LevelId == 2).Star = 2;
            Play.Get<IResultModel>().Reset();
            Play.Get<IResultModel>().Load();
            OpenMap();

            Assert.True(Button(1).Selected);
            Assert.False(Button(1).Locked);
            // Each star is a child of Stars in order, so two stars light the first two.
            Assert.Equal(new[] { true, true, false }, Button(2).Stars.Cast<Transform>().Select(s => s.gameObject.activeSelf));
            // A level with no result is locked and shows no label.
            Assert.True(Button(3).Locked);
            Assert.False(Button(3).Label.gameObject.activeSelf);

            var teamPicks = 0;
            MVCSContext.firstContext.dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, () => teamPicks++);
            // A tap on a locked level leaves the selection on level 1.
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level3", "OnClick");
            Assert.True(Button(1).Selected);
            // The first tap on an unlocked level only selects it and sets CurrentLevel. Only the
            // second tap asks for the team screen.
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level2", "OnClick");
            Assert.Equal(2, Play.Get<IMissionModel>().CurrentLevel.Id);
            Assert.True(Button(2).Selected);
            Assert.False(Button(1).Selected);
            Assert.Equal(0, teamPicks);
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level2", "OnClick");
            Assert.Equal(1, teamPicks);
        }

        // A reset leaves the mission data as it was read, so the missions load again.
        [Fact]
        public void MissionsLoadAgainAfterAReset()
        {
            Play.BootToLobby();
            var missions = Play.Get<IMissionModel>();
            missions.Reset();
            missions.Load();

            // 3 missions with 9 levels gives 3 levels a page, which is why page p's first button
            // has Id 3p − 2.
            Assert.Equal(3, missions.MissionCount);
            Assert.Equal(9, missions.LevelCount);
        }

        [Fact]
        public void MapPagesThroughTheMissionsAndComingSoonAndAbortsToTheLobby()
        {
            Play.BootToLobby();
            OpenMap();
            var screen = Play.At<LevelScreenView>(_screens + "LevelScreen(Clone)");
            var file = Play.At<TextMeshProUGUI>(_screens + "LevelScreen(Clone)/File/Label");

            foreach (var page in new[] { 2, 3 })
            {
                Play.Tap(_screens + "LevelScreen(Clone)", "ChangeMission");
                Assert.True(Play.RunUntil(() => !screen.blocked));
                // The label counts 4 pages: the 3 missions plus a coming-soon page. Page 2 starts
                // at Id 4 and page 3 at Id 7.
                Assert.Equal("Mission File\n" + page + "/4", file.text);
                Assert.Equal(page * 3 - 2, Button(1).Id);
            }
            Play.Tap(_screens + "LevelScreen(Clone)", "ChangeMission");
            // The coming-soon page is given a fixed 90 frames instead of a wait on the blocked
            // flag.
            Play.Run(90);
            Assert.True(screen.ComingSoonText.activeSelf);
            Assert.Equal("Coming Soon", Play.Text(_screens + "LevelScreen(Clone)/ComingSoonText/Label"));
            Assert.Equal("Mission File\n4/4", file.text);
            // Back from there is the last mission.
            Swipe(400, 1200);
            Assert.True(Play.RunUntil(() => !screen.blocked));
            Assert.Equal("Mission File\n3/4", file.text);
            Play.Run(60);
            Play.Tap(_screens + "LevelScreen(Clone)", "ChangeMission");
            Play.Run(90);
            // ChangeMission from the coming-soon page wraps round to page 1, whose first button is
            // Id 1.
            Play.Tap(_screens + "LevelScreen(Clone)", "ChangeMission");
            Assert.True(Play.RunUntil(() => !screen.blocked));
            Assert.Equal(1, Button(1).Id);

            // The tutorial load's first command puts the tutorial's own level in place.
            Play.Tap(_screens + "LevelScreen(Clone)/IntroFlag", "PlayIntro");
            // Level 1000 is the tutorial's own level, not one of the map's nine.
            Assert.Equal(1000, Play.Get<IMissionModel>().CurrentLevel.Id);

            // A fresh boot is needed because the intro load has been started.
            Play.BootToLobby();
            OpenMap();
            Play.Tap(_screens + "LevelScreen(Clone)", "OnAbortClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
            // The team screen hides the lobby slots; after an abort they show again.
            Assert.True(Play.Find("Lobby/Lobby/Slots").activeSelf);
        }

        // A mouse drag across the map, high on the screen where the lobby camera's ray hits nothing.
        private static void Swipe(float fromX, float toX)
        {
            // Three engine steps (press, move, release) give the drag a start frame, a move frame
            // and an end frame.
            Input.SetMousePosition(new Vector3(fromX, 1000, 0));
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMousePosition(new Vector3(toX, 1000, 0));
            Engine.Step();
            Input.SetMouseButton(0, false);
            Engine.Step();
        }

        [Fact]
        public void SwipesPageTheMapOnAndBackButNotBeforeTheFirstMission()
        {
            Play.BootToLobby();
            OpenMap();
            var screen = Play.At<LevelScreenView>(_screens + "LevelScreen(Clone)");

            Swipe(1200, 400);
            // The page change blocks the screen at once, on the swipe's last step.
            Assert.True(screen.blocked);
            Assert.True(Play.RunUntil(() => !screen.blocked));
            Assert.Equal(4, Button(1).Id);
            Play.Run(60);
            Swipe(400, 1200);
            Assert.True(Play.RunUntil(() => !screen.blocked));
            Assert.Equal(1, Button(1).Id);
            Play.Run(60);
            Swipe(400, 1200);
            // On page 1 a back swipe starts nothing, and a 50-pixel drag is too short to page
            // either way.
            Assert.False(screen.blocked);
            Swipe(400, 450);
            Assert.False(screen.blocked);
        }

        [Fact]
        public void TeamScreenFillsTheLevelsSquadAndSwapsOrGoesBack()
        {
            Play.BootToLobby();
            OpenTeam();
            var team = Play.Get<ITeamModel>();
            // The squad is the first three troopers of the team list, in list order.
            Assert.Equal(team.List.Take(3).Select(t => t.TrooperKey), team.AssignedList.Select(a => a.PlayerTrooper.TrooperKey));
            var slots = Play.Find("Lobby/TeamSlots").GetComponentsInChildren<TeamTrooperView>(true);
            // Of four slots, three are shown.
            Assert.Equal(new[] { true, true, true, false }, slots.Select(s => s.gameObject.activeSelf));
            Assert.Equal(team.List[1], slots[1].Vo);
            // Level 1 costs 50 bullets.
            Assert.Equal("Mission cost: 50", Play.Text(_screens + "TeamScreen(Clone)/TotalCost"));
            Assert.False(Play.Find("Lobby/Lobby/Slots").activeSelf);

            // The second member swapped for the first trooper not in the squad (two pages on).
            Click("Lobby/TeamSlots/Slot2");
            Assert.True(Play.RunUntil(() => Play.Current == "TrooperScreen"));
            Assert.Same(team.List[1], team.Selected);
            Assert.True(Play.Get<IGameModel>().ShowActiveSellectTrooper);
            Play.Run(2);
            // Two taps step two troopers on from the selected second member before it is swapped
            // in.
            Play.Tap(_screens + "TrooperScreen(Clone)", "OnRightClick");
            Play.Tap(_screens + "TrooperScreen(Clone)", "OnRightClick");
            Play.Tap(_screens + "TrooperScreen(Clone)", "OnSellectTrooperClick");
            Assert.True(Play.RunUntil(() => Play.Current == "TeamScreen"));
            Assert.Equal("char04", slots[1].Vo.TrooperKey);
            // Sorted, because only membership is checked, not slot order.
            Assert.Equal(new[] { "char01", "char03", "char04" }, team.AssignedList.Select(a => a.PlayerTrooper.TrooperKey).OrderBy(k => k));
            // A weapon change, as the gun shop's, shows each slot its own trooper's gun.
            MVCSContext.firstContext.dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
            var inventory = Play.Get<IInventoryModel>();
            // Each shown slot's weapon mesh must be the very model asset of its trooper's
            // inventory weapon.
            Assert.All(slots.Take(3), s => Assert.Same(inventory.GetById(s.Vo.WeaponInventoryId).Item.Asset.Model, s.WeaponModel.sharedMesh));

            Play.Run(2);
            Play.Tap(_screens + "TeamScreen(Clone)", "OnBackClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LevelScreen"));
            // Going back clears the squad in the model and hides the slots.
            Assert.Empty(team.AssignedList);
            Assert.All(team.List, t => Assert.False(t.IsAssigned));
            Assert.False(slots[0].gameObject.activeSelf);
        }

        [Fact]
        public void ClearedSlotStopsItsIdleAnimation()
        {
            Play.BootToLobby();
            OpenMap();
            // Level 1 is the current level and already selected: one tap goes on.
            Play.Tap(_screens + "LevelScreen(Clone)/Container/Level1", "OnClick");
            Assert.True(Play.RunUntil(() => Play.Current == "TeamScreen"));
            var slot = Play.At<TeamTrooperView>("Lobby/TeamSlots/Slot1");
            // The Animator's private parameter dictionary, read by reflection so the test can see
            // which parameters are written.
            var parameters = (Dictionary<string, object>)typeof(Animator).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slot.GetComponent<Animator>());

            // Past the first round of the idle loop (5 to 12 s), and as long again after the clear.
            Play.Run(13 * 60);
            slot.Clear();
            // State is removed right after the clear; if the idle loop wrote it again over the
            // next 13 s, it would reappear here.
            parameters.Remove("State");
            Play.Run(13 * 60);
            Assert.False(parameters.ContainsKey("State"));
        }

        [Fact]
        public void StartingOfflinePaysSavesAndLoadsTheLevel()
        {
            Play.BootToLobby();
            OpenTeam();
            Play.Tap(_screens + "TeamScreen(Clone)", "OnStartGameClick");
            // 2000 − 50 = 1950 shows as soon as the tap is handled, before the scene loads.
            Assert.Equal("1950", Play.Text("Main/TopBar/Bullet/Label"));
            Assert.True(Play.RunUntil(() => LevelSceneLoaded(1)));
            // The loading screen is still current when the level scene has loaded.
            Assert.Equal("LoadingScreen", Play.Current);

            Assert.Equal(1950, Play.Saved().Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Bullet).Amount);
        }

        [Fact]
        public void StartingOnlineSendsTheLevelStartAndLoadsTheLevel()
        {
            // A fresh save folder, an engine reset on it, the backend registered and its scene run
            // for 300 frames; the lobby then boots online from the same folder.
            var folder = Play.NewFolder();
            Engine.Reset(folder);
            Backend.Register();
            SceneManager.LoadScene("Server");
            Play.Run(300);
            Play.BootToLobby("Server", folder);
            _screens = "Server/ScreenManager/Screens/";
            OpenTeam();
            Play.Tap(_screens + "TeamScreen(Clone)", "OnStartGameClick");
            Assert.True(Play.RunUntil(() => LevelSceneLoaded(1)));

            var state = JObject.Parse(File.ReadAllText(Backend.StatePath));
            // The server's state file holds the single account's bullets after the 50 paid: 1950.
            Assert.Equal(1950, (int)state.SelectTokens("Accounts[*].Player.Wallet.GroupList[?(@.CurrencyType == 'Bullet')]").Single()["Amount"]);
        }

        [Fact]
        public void TooFewBulletsOpenTheBulletShopAndDoNotStart()
        {
            Play.BootToLobby();
            var wallet = Play.Get<IWalletModel>();
            // 2000 − 1960 leaves 40, short of the level's 50.
            wallet.Withdraw(new CurrencyVo { Type = CurrencyType.Bullet, Amount = 1960 });
            OpenTeam();
            var requests = ScreenRequests();
            var loads = 0;
            MVCSContext.firstContext.dispatcher.AddListener(GamePlayEvent.LoadLevel, () => loads++);

            Play.Tap(_screens + "TeamScreen(Clone)", "OnStartGameClick");
            Play.Run(60);
            // Only the bullet shop is requested. The balance stays at 40, no LoadLevel is sent and
            // the scene never loads.
            Assert.Equal(new[] { "BulletShopScreen" }, requests);
            Assert.Equal(PurchaseType.Bullet, Play.Get<IGameModel>().RecomendedCurrencyType);
            Assert.Equal(40, wallet.GetBalance(CurrencyType.Bullet));
            Assert.Equal(0, loads);
            Assert.False(LevelSceneLoaded(1));
        }
    }
}
