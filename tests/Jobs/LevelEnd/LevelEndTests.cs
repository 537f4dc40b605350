// A level's end as a player reaches it: the mission is started from the team screen, the load chain
// loads the level scene, a bare LevelBootstrap root stands in for the scene's root (level scenes are
// not written), and the level context gets the end events its extraction point or its last trooper
// sends. Everything after that runs through the game's own commands and screens: success, level-up
// unlocks, failure with quit and try again, grenades and the tutorial's end at a level's end.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Bootstrap;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Service.Save;
using GameServer;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.LevelEnd
{
    public class LevelEndTests
    {
        private const string Success = "Main/ScreenManager/Screens/SuccessScreen(Clone)";
        private const string Fail = "Main/ScreenManager/Screens/FailScreen(Clone)";

        // The boot scene's root: "Main" offline, "Server" online.
        private string _root = "Main";

        private LevelBootstrap _level;

        private static bool Loaded(string scene)
        {
            return SceneManager.GetSceneByName(scene).name != null;
        }

        private void StartLevel()
        {
            _level = Play.StartLevel(_root);
            Play.Run(2);
        }

        // What the level's own objects do at its end: the collectible manager hands its medal list
        // over when it registers, the HUD counts the medals picked up, the score manager writes the
        // result's score, and the extraction point sends LevelCompleted and TutorialFinished.
        private void ReachExtraction(int score, params int[] medalIndexes)
        {
            var gameModel = Play.Get<IGameModel>();
            gameModel.MedalIndexList = new List<int>(medalIndexes);
            gameModel.MedalCount = medalIndexes.Length;
            Play.Get<IResultModel>().GetById(Play.Get<IMissionModel>().CurrentLevel.Id).Score = score;
            _level.context.dispatcher.Dispatch(GamePlayEvent.LevelCompleted);
            _level.context.dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            Assert.True(Play.RunUntil(() => Play.Current == "SuccessScreen", 600), "the success screen did not open");
        }

        // What the last trooper's death sends.
        private void AllDead()
        {
            _level.context.dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
            _level.context.dispatcher.Dispatch(GamePlayEvent.Failed);
        }

        [Fact]
        public void SuccessPaysTheLevelShowsTheResultAndConfirmGoesBackToTheLobby()
        {
            Play.BootToLobby();
            StartLevel();
            ReachExtraction(1600, 0, 2);

            var player = Play.Get<IPlayerModel>().Player;
            var result = Play.Get<IResultModel>().GetById(1);
            Assert.True(result.IsLevelCompleted);
            Assert.Equal(3, result.Star);
            Assert.Equal(new[] { 0, 2 }, result.CollectedIndexList);
            Assert.Equal(170, player.Xp);
            Assert.Equal(2, Play.Get<IMissionModel>().CurrentLevel.Id);
            Assert.Equal(2, player.LastLevelId);
            var saved = Play.Saved();
            Assert.Equal(2, saved.Player.LastLevelId);
            Assert.Equal(101000, saved.Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Coin).Amount);
            Assert.Equal(206, saved.Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Medal).Amount);

            // The screen's timeline runs on unscaled time while the game is held at timescale 0.
            Play.Run(480);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("1600", Play.Text(Success + "/ScoreWings/Score"));
            Assert.All(new[] { 1, 2, 3 }, i => Assert.True(Play.Find(Success + "/ScoreWings/Star" + i).activeSelf));
            Assert.Equal("1000", Play.Text(Success + "/Rewards/Coin/Label"));
            Assert.Equal("100", Play.Text(Success + "/Rewards/Bullet/Label"));
            Assert.Equal("6", Play.Text(Success + "/Rewards/Medal/Label"));

            var screens = new List<string>();
            MVCSContext.firstContext.dispatcher.AddListener(ScreenEvent.ChangeScreen, (IEvent e) => screens.Add((string)e.data));
            Play.Tap(Success, "OnConfirmClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
            Play.Run(10);
            Assert.Equal(new[] { "LoadingScreen", "LobbyScreen" }, screens);
            Assert.False(Loaded("Level1"));
            Assert.Empty(Play.Get<ITeamModel>().AssignedList);
            Assert.Equal(1f, Time.timeScale);
        }

        // Online, the level's end sends the result to the game server, which keeps it and pays the
        // level's rewards there too.
        [Fact]
        public void OnlineSuccessSendsTheResultToTheServer()
        {
            var folder = Play.NewFolder();
            Engine.Reset(folder);
            Backend.Register();
            SceneManager.LoadScene("Server");
            Play.Run(300);
            Play.BootToLobby("Server", folder);
            _root = "Server";
            StartLevel();
            ReachExtraction(1600);
            Play.Run(10);

            var account = JObject.Parse(File.ReadAllText(Backend.StatePath)).SelectToken("Accounts[0].Player");
            var result = account.SelectTokens("Results[?(@.LevelId == 1)]").Single();
            Assert.True((bool)result["IsLevelCompleted"]);
            Assert.Equal(3, (int)result["Star"]);
            Assert.Equal(101000, (int)account.SelectTokens("Wallet.GroupList[?(@.CurrencyType == 'Coin')]").Single()["Amount"]);
        }

        // Stars from the score against the level's limits (1000 and 1500 for level 1), and the XP
        // of a first completion with that many stars (100 XP a star rating of 1).
        [Theory]
        [InlineData(999, 1, 100)]
        [InlineData(1000, 2, 140)]
        [InlineData(1499, 2, 140)]
        [InlineData(1500, 3, 170)]
        public void StarsComeFromTheScoreAgainstTheLevelsLimits(int score, int stars, int xp)
        {
            Play.BootToLobby();
            StartLevel();
            ReachExtraction(score);

            Assert.Equal(stars, Play.Get<IGameModel>().StarCount);
            Assert.Equal(stars, Play.Get<IResultModel>().GetById(1).Star);
            Assert.Equal(xp, Play.Get<IPlayerModel>().Player.Xp);
        }

        [Fact]
        public void LevelUpAddsTheTroopersOfTheLevelReachedOneLevelAtATime()
        {
            // A saved player at level 1 with 450 XP who doesn't have the troopers of levels 2 and 3.
            var folder = Play.NewFolder();
            Play.BootToLobby("Main", folder);
            var player = Play.Get<IPlayerModel>().Player;
            player.UserTroopers.RemoveAll(t => t.Trooper.UnlockLevel == 2 || t.Trooper.UnlockLevel == 3);
            player.Xp = 450;
            MVCSContext.firstContext.dispatcher.Dispatch(BaseGameEvent.SaveGame);
            Play.BootToLobby("Main", folder);
            StartLevel();

            // One star gives 100 XP: 550 passes both the 200 and the 500 threshold.
            ReachExtraction(0);
            Assert.Equal(2, Play.Get<IPlayerModel>().Player.Level);
            var team = Play.Get<ITeamModel>();
            Assert.NotNull(team.GetByKey("char04"));
            Assert.NotNull(team.GetByKey("char05"));
            Assert.Null(team.GetByKey("char06"));
            Assert.Equal("2", Play.Text("Main/TopBar/Profile/LevelLabel"));

            Play.Run(480);
            Play.Tap(Success, "OnConfirmClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
            Play.Run(10);
            var placed = UnityEngine.Object.FindObjectsOfType<LobbyTrooperView>().Select(v => v.Vo.TrooperKey).ToList();
            Assert.Contains("char04", placed);
            Assert.Contains("char05", placed);
            Assert.Equal(7, Play.Saved().Player.UserTroopers.Count);
        }

        [Fact]
        public void FailShowsTheFailScreenAfterItsWaitAndQuitGoesBackToTheLobby()
        {
            Play.BootToLobby();
            StartLevel();
            AllDead();

            Play.Run(170);
            Assert.NotEqual("FailScreen", Play.Current);
            Assert.True(Play.RunUntil(() => Play.Current == "FailScreen", 60));
            Play.Run(2);
            Assert.Equal(0f, Time.timeScale);

            Play.Tap(Fail, "OnQuitGameClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
            Play.Run(10);
            Assert.False(Loaded("Level1"));
            Assert.Empty(Play.Get<ITeamModel>().AssignedList);
            Assert.Equal(1950, Play.Get<IWalletModel>().GetBalance(CurrencyType.Bullet));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TryAgainAsksThenPaysTheCostAgainAndReloadsTheLevelWithTheSameSquad()
        {
            Play.BootToLobby();
            StartLevel();
            var squad = Play.Get<ITeamModel>().AssignedList.Select(t => t.PlayerTrooper.TrooperKey).ToList();
            AllDead();
            Assert.True(Play.RunUntil(() => Play.Current == "FailScreen", 300));
            Play.Run(2);

            Play.Tap(Fail, "OnTryAgainClick");
            Play.Run(10);
            const string panel = "Main/ScreenManager/Panels/ConfirmPanel(Clone)";
            Assert.Equal("Restart the mission for 50?", Play.Text(panel + "/Description"));
            Assert.Equal(1950, Play.Get<IWalletModel>().GetBalance(CurrencyType.Bullet));

            var loads = 0;
            MVCSContext.firstContext.dispatcher.AddListener(GamePlayEvent.LoadLevel, () => loads++);
            Play.Tap(panel, "OnConfirmClick");
            Assert.True(Play.RunUntil(() => loads == 1));
            // The old level scene goes with its root, and the level scene loads again.
            Assert.True(Play.RunUntil(() => UnityEngine.Object.FindObjectsOfType<LevelBootstrap>().Length == 0 && Loaded("Level1")));
            Assert.Equal(1900, Play.Get<IWalletModel>().GetBalance(CurrencyType.Bullet));
            Assert.Equal(squad, Play.Get<ITeamModel>().AssignedList.Select(t => t.PlayerTrooper.TrooperKey));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TryAgainWithoutTheCostOnlyOffersTheLobby()
        {
            Play.BootToLobby();
            StartLevel();
            Play.Get<IWalletModel>().Withdraw(new CurrencyVo(CurrencyType.Bullet, 1920));
            AllDead();
            Assert.True(Play.RunUntil(() => Play.Current == "FailScreen", 300));
            Play.Run(2);

            Play.Tap(Fail, "OnTryAgainClick");
            Play.Run(10);
            const string panel = "Main/ScreenManager/Panels/AlertPanel(Clone)";
            Assert.Equal("You need 50 to start this mission.", Play.Text(panel + "/Description"));
            Play.Tap(panel, "OnConfirmClick");
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"));
            Play.Run(10);
            Assert.False(Loaded("Level1"));
            Assert.Equal(30, Play.Get<IWalletModel>().GetBalance(CurrencyType.Bullet));
        }

        // Offline, the wallet's grenades follow what the level used, and are saved with the fail.
        [Fact]
        public void GrenadesThrownInTheLevelLeaveTheWalletAtTheLevelsEnd()
        {
            Play.BootToLobby();
            StartLevel();
            Assert.Equal(1, Play.Get<IGameModel>().GrenadeCount);
            Play.Get<IGameModel>().GrenadeCount = 0;
            AllDead();
            Play.Run(2);

            Assert.Equal(0, Play.Get<IWalletModel>().GetBalance(CurrencyType.Grenade));
            Assert.Equal(0, Play.Saved().Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Grenade).Amount);
        }

        // TutorialFinished comes with every level's end; after a normal level it starts no restart
        // (the tutorial's end belongs to the intro's own context).
        [Fact]
        public void ANormalLevelsEndDoesNotRunTheTutorialsEnd()
        {
            Play.BootToLobby();
            StartLevel();
            var restarts = 0;
            MVCSContext.firstContext.dispatcher.AddListener(GamePlayEvent.RestartApp, () => restarts++);
            AllDead();
            Assert.True(Play.RunUntil(() => Play.Current == "FailScreen", 300));
            Play.Run(300);
            Assert.Equal(0, restarts);
        }
    }
}
