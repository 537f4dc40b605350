// Tests of the coin shop and the bullet shop, opened from the top bar, offline (Main) and online
// (Server, with the stand-in game server): what they list, what a purchase does to the wallet, and
// that it survives a restart. Billing answers unpaid unless a test sets it paid.
using System.Linq;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.BulletShop;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Service.Purchase;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs.Shop
{
    // Boots, opens a shop from the top bar and reads its rows.
    internal static class Shop
    {
        // The boot scene's root; a restart reruns static initialisers, so it is set after the boot.
        public static string Root;

        /// <summary>
        /// Brings the given scene up at its lobby on the given save folder, then waits until the
        /// purchase service reports it is initialised, so a shop opened afterwards can list packs
        /// and prices. Every test calls it first, and calls it again on the same folder to restart.
        /// </summary>
        public static void Boot(string scene, string folder)
        {
            // Whether the backend's file exists in the folder decides the path: a folder without
            // it gets the registering first start, and later calls on the same folder skip
            // straight to the lobby boot.
            if (scene == "Server" && !System.IO.File.Exists(System.IO.Path.Combine(folder, GameServer.Backend.FileName)))
            {
                // The device's first online start registers it and goes to the tutorial.
                Engine.Reset(folder);
                // The device is registered before the scene loads, and 300 frames let that first
                // start run through before the second boot below.
                GameServer.Backend.Register();
                SceneManager.LoadScene(scene);
                Play.Run(300);
            }
            Play.BootToLobby(scene, folder);
            // Open, Rows, Buy, Balance's callers and Label all build their paths from Root, so
            // Boot must run before any of them.
            Root = scene;
            // Without this wait, a shop could open before the store has its products, and the rows
            // and prices read by the tests would not be there yet.
            Assert.True(Play.RunUntil(() => Play.Get<IPurchaseService>().IsInitialized()), "the store did not initialise");
        }

        public static void Open(string screen, string topBarMethod)
        {
            Play.Tap(Root + "/TopBar", topBarMethod);
            // Waits until the screen model names the requested screen; the two extra frames let
            // the new screen's views run before rows are read.
            Assert.True(Play.RunUntil(() => Play.Current == screen), screen + " did not open");
            Play.Run(2);
        }

        public static T[] Rows<T>(string screen) where T : Component
        {
            // Returns every T under the screen's Container in hierarchy order, which is the order
            // the tests index by, so rows[1] is the second pack shown.
            return Play.Find(Root + "/ScreenManager/Screens/" + screen + "(Clone)/Container").GetComponentsInChildren<T>();
        }

        public static void Buy(string screen, int row)
        {
            // A row is addressed by the child name Item plus the number given, and the tap calls
            // OnPurchaseItem on it; the ten frames let the purchase finish before the wallet is
            // read.
            Play.Tap(Root + "/ScreenManager/Screens/" + screen + "(Clone)/Container/Item" + row, "OnPurchaseItem");
            Play.Run(10);
        }

        public static int Balance(CurrencyType type)
        {
            return Play.Get<IWalletModel>().GetBalance(type);
        }

        public static string Label(string part)
        {
            return Play.Text(Root + "/TopBar/" + part + "/Label");
        }
    }

    public class CoinShopTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test case, so each test and each theory row (Main
        /// and Server) gets its own save folder.
        /// </summary>
        private readonly string _folder = Play.NewFolder();

        [Theory]
        [InlineData("Main")]
        [InlineData("Server")]
        public void PaidPackAddsItsCoinsToTheTopBarAndTheSave(string scene)
        {
            Shop.Boot(scene, _folder);
            var coins = Shop.Balance(CurrencyType.Coin);
            Shop.Open("CoinShopScreen", "OnCoinClick");
            var rows = Shop.Rows<CoinShopListItemView>("CoinShopScreen");
            Assert.Equal(new[] { "Pocketful of Coin", "Bag of Coin", "Pile of Coin", "Sack of Coin", "Chest of Coin" }, rows.Select(r => r.Name.text));
            Assert.Equal("$6.99", rows[1].Price.text);

            // From here the store's purchases succeed, so the tap on Item2 below is credited.
            StandardPurchasingModule.SetPaidForTests(true);
            Shop.Buy("CoinShopScreen", 2);

            // The pack on Item2 adds 42000 coins to the balance read before the purchase, and the
            // top bar's coin label shows the same total as text.
            Assert.Equal(coins + 42000, Shop.Balance(CurrencyType.Coin));
            Assert.Equal((coins + 42000).ToString(), Shop.Label("Coin"));
            // Booting again on the same folder is a restart, so the new balance must come back
            // from the save offline or from the server online.
            Shop.Boot(scene, _folder);
            Assert.Equal(coins + 42000, Shop.Balance(CurrencyType.Coin));
        }

        // Billing declines: the wallet stays, and the Failed event it sends does not add the
        // placeholder store's packs to the list a second time.
        [Fact]
        public void UnpaidPurchaseLeavesTheWalletAndTheList()
        {
            Shop.Boot("Main", _folder);
            var coins = Shop.Balance(CurrencyType.Coin);
            Shop.Open("CoinShopScreen", "OnCoinClick");

            Shop.Buy("CoinShopScreen", 1);

            Assert.Equal(coins, Shop.Balance(CurrencyType.Coin));
            // The purchase service keeps the decline reason in its Error text.
            Assert.Contains("PaymentDeclined", Play.Get<IPurchaseService>().Error);
            // Leaving for the bullet shop and coming back rebuilds the coin list, so the five rows
            // and the model's five coin entries show the failed purchase added nothing.
            Shop.Open("BulletShopScreen", "OnMedalClick");
            Shop.Open("CoinShopScreen", "OnCoinClick");
            Assert.Equal(5, Shop.Rows<CoinShopListItemView>("CoinShopScreen").Length);
            Assert.Equal(5, Play.Get<IPurchaseModel>().GetListByType(PurchaseType.Coin).Count);
        }

        [Fact]
        public void EveryPackIsListedInRisingPrice()
        {
            Shop.Boot("Main", _folder);
            // The model's coin list is turned around before the screen opens, so the rising order
            // checked below cannot simply be the model's own order.
            Play.Get<IPurchaseModel>().GetListByType(PurchaseType.Coin).Reverse();

            Shop.Open("CoinShopScreen", "OnCoinClick");

            var prices = Shop.Rows<CoinShopListItemView>("CoinShopScreen").Select(r => r.Vo.Price).ToArray();
            Assert.Equal(new[] { 3.49f, 6.99f, 9.99f, 17.99f, 79.99f }, prices);
        }
    }

    public class BulletShopTests
    {
        private readonly string _folder = Play.NewFolder();

        /// <summary>
        /// Buys a bullet pack through its confirm panel; the panel asks for 2500 coins, and ten
        /// frames after the confirm let the purchase complete.
        /// </summary>
        private static void BuyConfirmed(int row)
        {
            Shop.Buy("BulletShopScreen", row);
            var panel = Shop.Root + "/ScreenManager/Panels/ConfirmPanel(Clone)";
            Assert.Equal("Buy this item for 2500?", Play.At<ConfirmPanelView>(panel).DescriptionLabel.text);
            Play.Tap(panel, "OnConfirmClick");
            Play.Run(10);
        }

        [Theory]
        [InlineData("Main")]
        [InlineData("Server")]
        public void ConfirmedPackSpendsCoinsAddsBulletsAndIsSaved(string scene)
        {
            Shop.Boot(scene, _folder);
            var coins = Shop.Balance(CurrencyType.Coin);
            var bullets = Shop.Balance(CurrencyType.Bullet);
            Shop.Open("BulletShopScreen", "OnMedalClick");
            var rows = Shop.Rows<BulletShopListItemView>("BulletShopScreen");
            Assert.Equal(new[] { "bullet1", "bullet2", "bullet3" }, rows.Select(r => r.Vo.MetaKey));

            // Item2 costs 2500 coins and gives 1500 bullets, as the checks below expect.
            BuyConfirmed(2);

            Assert.Equal(coins - 2500, Shop.Balance(CurrencyType.Coin));
            Assert.Equal(bullets + 1500, Shop.Balance(CurrencyType.Bullet));
            Assert.Equal((bullets + 1500).ToString(), Shop.Label("Bullet"));
            Shop.Boot(scene, _folder);
            Assert.Equal(coins - 2500, Shop.Balance(CurrencyType.Coin));
            Assert.Equal(bullets + 1500, Shop.Balance(CurrencyType.Bullet));
        }

        [Theory]
        [InlineData("Main")]
        [InlineData("Server")]
        public void TooFewCoinsLeadToTheCoinShop(string scene)
        {
            Shop.Boot(scene, _folder);
            var wallet = Play.Get<IWalletModel>();
            // Withdraws all but 2000 coins; for example, 9000 coins becomes 2000 after withdrawing
            // 7000, less than the 2500 the pack asks.
            wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, wallet.GetBalance(CurrencyType.Coin) - 2000));
            var bullets = Shop.Balance(CurrencyType.Bullet);
            Shop.Open("BulletShopScreen", "OnMedalClick");

            // The confirm panel still asks for 2500, but confirming cannot pay, so the game moves
            // to the coin shop and neither balance changes.
            BuyConfirmed(2);

            Assert.True(Play.RunUntil(() => Play.Current == "CoinShopScreen"));
            Assert.Equal(2000, Shop.Balance(CurrencyType.Coin));
            Assert.Equal(bullets, Shop.Balance(CurrencyType.Bullet));
        }
    }
}
