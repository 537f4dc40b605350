// Tests of the offline start: the Main scene boots, as the example loads it, to the lobby screen,
// and a restart on the same PlayerPrefs file resumes the saved player.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Service.Save;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Boot
{
    public class OfflineBootTests
    {
        /// <summary>
        /// Every test here boots the Main scene. The folder holds that run's saved data, so a new
        /// folder gives a new player and a reused folder resumes the saved one.
        /// </summary>
        private static void BootToLobby(string folder)
        {
            Play.BootToLobby("Main", folder);
        }

        private static T Get<T>()
        {
            return Play.Get<T>();
        }

        [Fact]
        public void BootReachesTheLobbyAndSavesTheNewPlayer()
        {
            // A fresh GUID folder means no earlier save is found, which is why IsNewUser must be
            // true below.
            BootToLobby(Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N")));

            Assert.True(Get<IPlayerModel>().IsNewUser);
            var placed = UnityEngine.Object.FindObjectsOfType<LobbyTrooperView>();
            Assert.Equal(Get<ITeamModel>().List.Count, placed.Length);
            // Each trooper view in the lobby must sit directly under a LobbySlot, one view per
            // team member.
            Assert.All(placed, t => Assert.NotNull(t.transform.parent.GetComponent<Assets.Tests.Lobby.Scripts.LobbySlot>()));

            var saved = Play.Saved();
            // Play.Saved reads back what the first boot wrote: the new player's 100000 coins and 8
            // troopers.
            Assert.Equal(100000, saved.Player.Wallet.GroupList.Single(c => c.Type == CurrencyType.Coin).Amount);
            Assert.Equal(8, saved.Player.UserTroopers.Count);
        }

        [Fact]
        public void SecondBootResumesTheSavedPlayer()
        {
            var folder = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
            BootToLobby(folder);
            Get<IWalletModel>().Withdraw(new CurrencyVo(CurrencyType.Coin, 2500));
            // The save event writes the lowered balance before the reboot, so the second boot can
            // read 100000 - 2500 = 97500.
            MVCSContext.firstContext.dispatcher.Dispatch(BaseGameEvent.SaveGame);

            BootToLobby(folder);

            Assert.False(Get<IPlayerModel>().IsNewUser);
            Assert.Equal(97500, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }

        [Fact]
        public void XpPercentageRunsFromThePreviousLevelsThreshold()
        {
            BootToLobby(Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N")));
            var player = Get<IPlayerModel>();

            // PlayerData: 200 XP leaves level 1 and 500 leaves level 2.
            player.Player.Level = 2;
            player.Player.Xp = 350;

            // At level 2 the bar runs from the 200 threshold to the 500 one, so 350 gives (350 -
            // 200) / (500 - 200) = 0.5, or 50 percent.
            Assert.Equal(50f, player.GetCurrentXpPercentage());
        }
    }
}
