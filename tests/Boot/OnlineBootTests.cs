// Tests of the online start: the Server scene boots against the stand-in game server, which
// registers an unknown device and sends it to the tutorial, and takes a known device to the lobby
// with the wallet the server holds for it.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Wallet;
using GameServer;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Boot
{
    public class OnlineBootTests
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid().ToString("N"));

        // Starts the game process with the server answering, loads the boot scene and counts the
        // tutorial loads it starts.
        private int[] Boot()
        {
            Engine.Reset(_folder);
            Backend.Register();
            SceneManager.LoadScene("Server");
            var tutorialLoads = new int[1];
            MVCSContext.firstContext.dispatcher.AddListener(GamePlayEvent.LoadTutorial, () => tutorialLoads[0]++);
            return tutorialLoads;
        }

        private static T Get<T>()
        {
            return MVCSContext.firstContext.injectionBinder.GetInstance<T>();
        }

        private JObject ServerAccount()
        {
            var accounts = (JArray)JObject.Parse(File.ReadAllText(Backend.StatePath))["Accounts"];
            return (JObject)accounts.Single(a => (string)a["DeviceId"] == SystemInfo.deviceUniqueIdentifier);
        }

        [Fact]
        public void FirstBootRegistersTheDeviceAndStartsTheTutorial()
        {
            var tutorialLoads = Boot();
            Engine.Run(300);

            Assert.Equal(1, tutorialLoads[0]);
            Assert.NotNull(ServerAccount());
        }

        [Fact]
        public void KnownDeviceReachesTheLobbyWithTheServersWallet()
        {
            Boot();
            Engine.Run(300);
            var state = JObject.Parse(File.ReadAllText(Backend.StatePath));
            var coin = state.SelectTokens("Accounts[*].Player.Wallet.GroupList[?(@.CurrencyType == 'Coin')]").Single();
            coin["Amount"] = 12345;
            File.WriteAllText(Backend.StatePath, state.ToString());

            var tutorialLoads = Boot();
            for (var frame = 0; frame < 1200 && Get<IScreenModel>().Current != "LobbyScreen"; frame++)
            {
                Engine.Step();
            }

            Assert.Equal("LobbyScreen", Get<IScreenModel>().Current);
            Assert.Equal(0, tutorialLoads[0]);
            Assert.Equal(12345, Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }
    }
}
