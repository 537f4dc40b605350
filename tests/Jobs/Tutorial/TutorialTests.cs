// Tests of the tutorial's load and end: an unknown device's first online start loads the tutorial
// (level 1000, its quests and team) up to the "intro" scene's load without the user data download
// racing it, and the tutorial's end restarts the app into the lobby as a known device.
using System.Linq;
using Assets.Scripts.Project.Bootstrap;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.Tutorial
{
    public class TutorialTests
    {
        // A first online start on a new save folder, run until the tutorial's scene is loaded.
        private static void StartNewDeviceOnline()
        {
            Engine.Reset(Play.NewFolder());
            GameServer.Backend.Register();
            SceneManager.LoadScene("Server");
            Assert.True(Play.RunUntil(() => SceneManager.GetSceneByName("Intro").name != null), "the intro scene did not load");
        }

        // The intro scene's root object (the scene itself is an engine scene, not written), then
        // the tutorial's end as its extraction point sends it.
        private static void FinishTutorial()
        {
            var root = new GameObject("Intro");
            root.AddComponent<IntroBootstrap>();
            root.GetComponent<IntroBootstrap>().context.dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
        }

        [Fact]
        public void FirstOnlineStartLoadsTheTutorialWithItsQuestsAndTeam()
        {
            StartNewDeviceOnline();
            Play.Run(60);

            var level = Play.Get<IMissionModel>().CurrentLevel;
            Assert.Equal(1000, level.Id);
            Assert.Equal(new[] { QuestType.Destroy, QuestType.Collect, QuestType.Clear, QuestType.Rescue, QuestType.GoTo },
                level.QuestList.OrderBy(q => q.Order).Select(q => q.Type));

            var team = Play.Get<ITeamModel>();
            var inventory = Play.Get<IInventoryModel>();
            var squad = new[] { "char07", "char03", "char04", "char05" };
            Assert.Equal(squad, team.AssignedList.Select(t => t.PlayerTrooper.TrooperKey));
            // Each trooper holds its own weapon of the tutorial's kind, none shared.
            Assert.Equal(new[] { "m16", "m16", "m60", "m110" }, squad.Select(k => inventory.GetById(team.GetByKey(k).WeaponInventoryId).ItemKey));
            Assert.Equal(4, squad.Select(k => team.GetByKey(k).WeaponInventoryId).Distinct().Count());
        }

        [Fact]
        public void TutorialEndRestartsOnlineIntoTheLobbyAsAKnownDevice()
        {
            StartNewDeviceOnline();
            FinishTutorial();

            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"), "the lobby screen did not open");
            // The server's new player: its team and wallet, downloaded at the restart.
            Assert.Equal(8, Play.Get<ITeamModel>().List.Count);
            Assert.Equal(100000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
            Assert.Equal(1, Play.Get<IMissionModel>().CurrentLevel.Id);
        }

        [Fact]
        public void OfflineIntroFromTheMapEndsInTheLobbyWithTheSaveKept()
        {
            Play.BootToLobby();
            Play.Run(60);
            Play.Tap("Main/ScreenManager/Screens/LobbyScreen(Clone)", "OnGameStartClicked");
            Assert.True(Play.RunUntil(() => Play.Current == "LevelScreen"));
            Play.Run(60);
            Play.Tap("Main/ScreenManager/Screens/LevelScreen(Clone)/IntroFlag", "PlayIntro");
            Assert.True(Play.RunUntil(() => SceneManager.GetSceneByName("Intro").name != null), "the intro scene did not load");
            Assert.Equal(1000, Play.Get<IMissionModel>().CurrentLevel.Id);

            FinishTutorial();
            Assert.True(Play.RunUntil(() => Play.Current == "LobbyScreen"), "the lobby screen did not open");

            // The player as saved: the tutorial's skill upgrades, weapons and level are gone.
            var team = Play.Get<ITeamModel>();
            Assert.Equal(8, team.List.Count);
            Assert.All(team.GetByKey("char07").Levels, l => Assert.Equal(1, l.Value));
            Assert.Equal(8, Play.Get<IPlayerModel>().Player.Inventory.Count);
            Assert.Equal(100000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
            Assert.Equal(1, Play.Get<IMissionModel>().CurrentLevel.Id);
        }
    }
}
