// Tests of the server errors on the online start: a failed request or an error code in a reply
// opens the alert panel with that error's text; closing it lets the game go on, or quits where the
// error is fatal.
using System.Text;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.Server
{
    public class ServerErrorTests
    {
        private const string Alert = "Server/ScreenManager/Panels/AlertPanel(Clone)";

        // From now on the backend's host answers every request with this status and reply, or not
        // at all (null: a network error).
        private static void ServerAnswers(long status, string reply)
        {
            // Only status 0 with no reply passes a null handler, which stands for a network error.
            // Any other pair answers, and a null reply goes out as an empty body.
            UnityWebRequest.RegisterHandler(GameServer.Backend.Host, reply == null && status == 0 ? null : _ => (status, Encoding.UTF8.GetBytes(reply ?? "")));
        }

        private static string Reply(int code, string entity)
        {
            // Double quotes in the entity are escaped, so the entity travels as a JSON string
            // inside the reply. For example, Reply(1000, "{}") ends in
            // "responseCode":1000,"entity":"{}"}.
            return "{\"success\":false,\"errorMessage\":\"\",\"responseCode\":" + code + ",\"entity\":\"" + entity.Replace("\"", "\\\"") + "\"}";
        }

        private static string Text(string key)
        {
            return Play.Get<ILocalizationService>().GetText(key);
        }

        // A device the server knows (registered by a first start, which goes to the tutorial),
        // started again up to the lobby.
        internal static string KnownDeviceAtLobby()
        {
            var folder = Play.NewFolder();
            Engine.Reset(folder);
            GameServer.Backend.Register();
            SceneManager.LoadScene("Server");
            // The first start of a freshly registered device ends in the tutorial, so only the
            // second boot from the same folder reaches the lobby.
            Assert.True(Play.RunUntil(() => SceneManager.GetSceneByName("Intro").name != null), "the tutorial did not load");
            Play.BootToLobby("Server", folder);
            return folder;
        }

        // A settings change, as the settings panel sends it, meeting the server's answer.
        private static void ChangeSettings()
        {
            MVCSContext.firstContext.dispatcher.Dispatch(ServerEvent.ChangeSettings);
            // The limit covers the request's round trip. Run(1) then lets the panel's views start
            // before a test reads its labels.
            Assert.True(Play.RunUntil(() => Play.Find(Alert) != null, 120), "the alert panel did not open");
            Play.Run(1);
        }

        [Fact]
        public void ServerErrorOpensTheAlertAndTheGameGoesOnAfterClosingIt()
        {
            KnownDeviceAtLobby();
            // A 500 with an empty body is a failed request, which shows the generic server error
            // and is not fatal.
            ServerAnswers(500, "");

            ChangeSettings();
            Assert.Equal(Text("ServerError"), Play.At<ConfirmPanelView>(Alert).DescriptionLabel.text);
            Play.Tap(Alert, "OnConfirmClick");

            Assert.Null(Play.Find(Alert));
            Assert.False(Engine.QuitRequested);
            Assert.Equal("LobbyScreen", Play.Current);
        }

        [Theory]
        [InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "ServerDown")]
        [InlineData(NetworkReachability.NotReachable, "NoConnection")]
        public void NetworkErrorShowsWhetherTheServerOrTheConnectionIsDownAndQuits(NetworkReachability reachability, string text)
        {
            KnownDeviceAtLobby();
            // The network error text depends on reachability. Setting it before Check lets the
            // connection service hold the new state when the request fails: reachable over LAN
            // shows ServerDown, and not reachable shows NoConnection.
            ServerAnswers(0, null);
            Application.internetReachability = reachability;
            Play.Get<Assets.Scripts.Service.NetConnection.INetConnectionService>().Check();

            ChangeSettings();
            Assert.Equal(Text(text), Play.At<ConfirmPanelView>(Alert).DescriptionLabel.text);
            Play.Tap(Alert, "OnConfirmClick");

            // Both network errors quit once the alert is closed.
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void AccountUsedOnAnotherDeviceShowsTheConnectionLostAlertAndQuits()
        {
            KnownDeviceAtLobby();
            // Response code 1000 in a reply with HTTP 200 is the error named by this test.
            ServerAnswers(200, Reply(1000, "{}"));

            ChangeSettings();
            var alert = Play.At<ConfirmPanelView>(Alert);
            Assert.Equal(Text("ConnectionLost"), alert.TitleLabel.text);
            // Only the title comes from localization. The description is compared as fixed English
            // text.
            Assert.Equal("This account used from another device. Please close the game", alert.DescriptionLabel.text);
            Play.Tap(Alert, "OnConfirmClick");

            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void LoginAskingForAnUpdateShowsTheNewVersionAlert()
        {
            // There is no Register here, and the handler is set before the scene loads, so the
            // very first login gets the update reply.
            Engine.Reset(Play.NewFolder());
            ServerAnswers(200, Reply(103, "{\"Update\":true}"));
            SceneManager.LoadScene("Server");

            // This limit is larger than in ChangeSettings because the boot itself runs inside it.
            Assert.True(Play.RunUntil(() => Play.Find(Alert) != null, 300), "the alert panel did not open");
            Play.Run(1);
            Assert.Equal(Text("NewVersion"), Play.At<ConfirmPanelView>(Alert).DescriptionLabel.text);
            Play.Tap(Alert, "OnConfirmClick");
            // Unlike the network errors, the update alert does not quit.
            Assert.False(Engine.QuitRequested);
        }

        [Fact]
        // An unpaid purchase sends nothing; a paid one the server refuses shows the purchase error.
        public void UnpaidOrRefusedCoinPurchaseCreditsNothing()
        {
            KnownDeviceAtLobby();
            // The purchase tap needs an initialised store, or nothing would be bought.
            Assert.True(Play.RunUntil(() => Play.Get<IPurchaseService>().IsInitialized()), "the store did not initialise");
            var coins = Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin);
            Play.Tap("Server/TopBar", "OnCoinClick");
            Assert.True(Play.RunUntil(() => Play.Current == "CoinShopScreen"));
            Play.Run(2);
            var sent = 0;
            var refused = Encoding.UTF8.GetBytes(Reply(409, "{\"ProductId\":\"pcoin2\",\"PurchaseState\":1}"));
            // From here every request to the host counts and is refused with 409.
            UnityWebRequest.RegisterHandler(GameServer.Backend.Host, _ => { sent++; return (200, refused); });

            Play.Tap("Server/ScreenManager/Screens/CoinShopScreen(Clone)/Container/Item2", "OnPurchaseItem");
            Play.Run(30);
            // Billing answers unpaid by default, so the unpaid tap must reach the server zero
            // times and open no alert.
            Assert.Equal(0, sent);
            Assert.Null(Play.Find(Alert));

            StandardPurchasingModule.SetPaidForTests(true);
            Play.Tap("Server/ScreenManager/Screens/CoinShopScreen(Clone)/Container/Item2", "OnPurchaseItem");
            Assert.True(Play.RunUntil(() => Play.Find(Alert) != null, 120), "the alert panel did not open");
            Play.Run(1);
            Assert.Equal(Text("PurchaseError"), Play.At<ConfirmPanelView>(Alert).DescriptionLabel.text);
            Play.Tap(Alert, "OnConfirmClick");

            // Only the paid tap sent a request, and the refusal left the coin balance as it was.
            Assert.Equal(1, sent);
            Assert.False(Engine.QuitRequested);
            Assert.Equal(coins, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }
    }
}
