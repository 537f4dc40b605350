// Tests of the trooper screen, reached as a player does: a tap on a lobby trooper. It shows the
// trooper's skills and weapon, pages through the squad, shows a skill's upgrade info and trains a
// skill for medals, offline (saved) and online (sent to the server).
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Jobs.Trooper
{
    // What the trooper and gun shop tests share: the way in.
    internal static class TrooperPlay
    {
        // Starts the online game on a folder whose device the server already knows (a first start
        // only registers it and goes to the tutorial).
        public static void BootKnownDevice(string folder)
        {
            // The state is reset for the folder and the device is registered before the scene
            // loads; 300 frames let that first start finish before the second boot reaches the
            // lobby.
            Engine.Reset(folder);
            Backend.Register();
            SceneManager.LoadScene("Server");
            Engine.Run(300);
            Play.BootToLobby("Server", folder);
        }

        // A finger taps a lobby trooper; returns the trooper screen's path once it is up.
        public static string OpenTrooperScreen(string root)
        {
            // Host.Execute sends a click to the third slot's lobby trooper; a null result counts
            // as success, and anything else fails the assert with that result.
            Assert.Null(Host.Execute("click Lobby/Lobby/Slots/Slot3/LobbyTrooper(Clone)"));
            Assert.True(Play.RunUntil(() => Play.Current == "TrooperScreen"), "the trooper screen did not open");
            Play.Run(2);
            return root + "/ScreenManager/Screens/TrooperScreen(Clone)";
        }
    }

    public class TrooperScreenTests
    {
        private readonly string _folder = Play.NewFolder();

        /// <summary>
        /// Read again after every tap, so each check sees the team model's current choice rather
        /// than an earlier one.
        /// </summary>
        private static PlayerTrooperVo Selected
        {
            get { return Play.Get<ITeamModel>().Selected; }
        }

        [Fact]
        public void LobbyTrooperTapShowsTheTrooperItsWeaponAndPagesThroughTheSquad()
        {
            Play.BootToLobby("Main", _folder);
            var screen = TrooperPlay.OpenTrooperScreen("Main");
            var list = Play.Get<ITeamModel>().List;
            var shown = Selected;
            var weapon = Play.Get<IInventoryModel>().GetById(shown.WeaponInventoryId).Item;

            // The shown health is the skill value truncated to an int; for example, 120.7 shows as
            // "120".
            Assert.Equal(((int)shown.GetSkillValue(SkillValueType.Health)).ToString(), Play.Text(screen + "/Health/Value"));
            // A trooper on a fresh folder starts its health at level 1.
            Assert.Equal("1", Play.Text(screen + "/Health/Level"));
            Assert.Contains("Damage: " + weapon.Damage, Play.Text(screen + "/WeaponInfo"));
            Assert.Equal(Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal).ToString(), Play.Text(screen + "/Dogtag/Label"));

            // Paging starts from the trooper shown, and wraps.
            var index = list.IndexOf(shown);
            var name = Play.Text(screen + "/Name");
            Play.Tap(screen, "OnRightClick");
            // Paging wraps: with 4 troopers and index 3, one tap right gives (3 + 1) % 4 = 0, the
            // first trooper.
            Assert.Same(list[(index + 1) % list.Count], Selected);
            Assert.NotEqual(name, Play.Text(screen + "/Name"));
            Play.Tap(screen, "OnLeftClick");
            Play.Tap(screen, "OnLeftClick");
            // Two taps left from index + 1 end at index − 1; adding list.Count keeps this
            // non-negative, so for index 0 with 4 troopers it gives (0 + 4 − 1) % 4 = 3.
            Assert.Same(list[(index + list.Count - 1) % list.Count], Selected);

            Play.Tap(screen, "OnClickForInfo", 0);
            Assert.True(Play.Find(screen + "/Health/Info").activeSelf);
            // The price text is for the trooper shown after paging, not the one first opened.
            Assert.Equal("Upgrade for " + Selected.UpgradeAmount(SkillValueType.Health) + " medals", Play.Text(screen + "/Health/Info/Text"));
        }

        [Fact]
        public void TrainingSpendsTheMedalsRaisesTheSkillAndIsSaved()
        {
            Play.BootToLobby("Main", _folder);
            var screen = TrooperPlay.OpenTrooperScreen("Main");
            var key = Selected.TrooperKey;
            var medals = Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal);
            // The price is read before training, because a higher level can cost a different
            // amount.
            var price = Selected.UpgradeAmount(SkillValueType.Health);

            Play.Tap(screen, "OnClickForInfo", 0);
            Play.Tap(screen, "OnTrainClick", 0);

            Assert.Equal(2, Selected.GetSkillLevel(SkillValueType.Health));
            // Only the trained skill rises; speed stays at 1.
            Assert.Equal(1, Selected.GetSkillLevel(SkillValueType.Speed));
            Assert.Equal("2", Play.Text(screen + "/Health/Level"));
            Assert.Equal((medals - price).ToString(), Play.Text(screen + "/Dogtag/Label"));

            // After the restart the trooper is found by its key, as the selected trooper may not
            // be the same one.
            Play.BootToLobby("Main", _folder);
            Assert.Equal(2, Play.Get<ITeamModel>().GetByKey(key).GetSkillLevel(SkillValueType.Health));
            Assert.Equal(medals - price, Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal));
        }

        // Range (and Accuracy) share the Attack level, so training Range raises it.
        [Fact]
        public void TrainingRangeRaisesTheAttackLevelItIsPaidFor()
        {
            Play.BootToLobby("Main", _folder);
            var screen = TrooperPlay.OpenTrooperScreen("Main");
            var medals = Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal);
            var price = Selected.UpgradeAmount(SkillValueType.Range);

            Play.Tap(screen, "OnClickForInfo", 2);
            // The train tap passes the int value of Range, while the info row opened above is row
            // 2.
            Play.Tap(screen, "OnTrainClick", (int)SkillValueType.Range);

            Assert.Equal(2, Selected.GetSkillLevel(SkillValueType.Attack));
            Assert.Equal(medals - price, Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal));
        }

        [Fact]
        public void TooFewMedalsOrTheTopLevelTrainNothing()
        {
            Play.BootToLobby("Main", _folder);
            var screen = TrooperPlay.OpenTrooperScreen("Main");
            var wallet = Play.Get<IWalletModel>();
            var price = Selected.UpgradeAmount(SkillValueType.Speed);
            // Leaves one medal short of the price; for example, 50 medals with a price of 20
            // becomes 19 after withdrawing 31.
            wallet.Withdraw(new CurrencyVo(CurrencyType.Medal, wallet.GetBalance(CurrencyType.Medal) - price + 1));

            Play.Tap(screen, "OnClickForInfo", 1);
            Play.Tap(screen, "OnTrainClick", 1);
            Assert.Equal(1, Selected.GetSkillLevel(SkillValueType.Speed));
            Assert.Equal(price - 1, wallet.GetBalance(CurrencyType.Medal));
            Assert.Equal("You need " + price + " medals for this upgrade", Play.Text(screen + "/Speed/Info/Text"));

            var top = Selected.GetSkillMaxLevel(SkillValueType.Speed);
            // Puts the stored speed level straight at its maximum without training, and the 1000
            // extra medals show that money is not what stops the next tap.
            Selected.Levels.Find(l => l.Type == SkillValueType.Speed).Value = top;
            wallet.Add(CurrencyType.Medal, 1000);
            var medals = wallet.GetBalance(CurrencyType.Medal);
            Play.Tap(screen, "OnTrainClick", 1);
            Assert.Equal(top, Selected.GetSkillLevel(SkillValueType.Speed));
            Assert.Equal(medals, wallet.GetBalance(CurrencyType.Medal));
            Assert.Equal("Maximum level reached", Play.Text(screen + "/Speed/Info/Text"));
            // At the top level the info row's Train button is disabled as well.
            Assert.False(Play.At<Button>(screen + "/Speed/Info/Train").interactable);
        }

        [Fact]
        public void OnlineTrainingIsSentToTheServer()
        {
            TrooperPlay.BootKnownDevice(_folder);
            var screen = TrooperPlay.OpenTrooperScreen("Server");
            var key = Selected.TrooperKey;
            var medals = Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal);
            var price = Selected.UpgradeAmount(SkillValueType.Attack);

            Play.Tap(screen, "OnClickForInfo", 2);
            Play.Tap(screen, "OnTrainClick", 2);
            // Thirty frames let the server exchange for the training finish before the level is
            // checked.
            Play.Run(30);
            Assert.Equal(2, Selected.GetSkillLevel(SkillValueType.Attack));

            // The restart reads the trooper's level and the medal balance back from the server's
            // record for this device.
            Play.BootToLobby("Server", _folder);
            Assert.Equal(2, Play.Get<ITeamModel>().GetByKey(key).GetSkillLevel(SkillValueType.Attack));
            Assert.Equal(medals - price, Play.Get<IWalletModel>().GetBalance(CurrencyType.Medal));
        }
    }
}
