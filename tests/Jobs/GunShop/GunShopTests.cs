// Tests of the gun shop panel, opened from the trooper screen: a finger spins the weapon wheel,
// buying asks in the confirm panel, spends the coins and adds the weapon (offline, or through the
// server online), a locked gun can't be bought, too few coins lead to the coin shop, and equipping
// gives the trooper the weapon.
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Project.View.Trooper;
using Example;
using Game.Tests.Jobs.Trooper;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs.GunShop
{
    public class GunShopTests
    {
        private readonly string _folder = Play.NewFolder();

        private static PlayerTrooperVo Selected
        {
            get { return Play.Get<ITeamModel>().Selected; }
        }

        // Pages to a trooper whose gun is that one and opens the shop; returns the wheel's path.
        private static string OpenShop(string root, string gun)
        {
            var screen = TrooperPlay.OpenTrooperScreen(root);
            var inventory = Play.Get<IInventoryModel>();
            while (inventory.GetById(Selected.WeaponInventoryId).ItemKey != gun)
            {
                Play.Tap(screen, "OnRightClick");
            }
            Play.Tap(screen, "OnShopClick");
            var wheel = root + "/ScreenManager/Panels/GunShopPanel(Clone)/WeaponMove";
            Assert.True(Play.RunUntil(() => Play.Find(wheel) != null), "the gun shop did not open");
            Play.Run(2);
            return wheel;
        }

        // Opens the shop for a green trooper, whose m60 comes first and the red guns next, and
        // spins the wheel one slot on, to the m16 (unlocked at level 1, owned by none); returns the
        // wheel's path.
        private static string OpenShopAtM16(string root)
        {
            var wheel = OpenShop(root, "m60");
            Assert.Null(Host.Execute("click " + wheel + " 20"));
            Play.Run(60);
            Assert.Equal("m16", Play.At<WeaponMove>(wheel).SelectedWeapon.MetaKey);
            Assert.Equal("1000", Play.Text(wheel + "/Button/Label"));
            return wheel;
        }

        // Buys the weapon on show through the confirm panel, then equips it.
        private static void BuyAndEquip(string root, string wheel)
        {
            var confirm = root + "/ScreenManager/Panels/ConfirmPanel(Clone)";
            Play.Tap(wheel, "OnButtonClick");
            Assert.True(Play.RunUntil(() => Play.Find(confirm) != null), "no confirm panel");
            Play.Run(2);
            Assert.Equal("Buy this item for 1000?", Play.Text(confirm + "/Description"));
            Play.Tap(confirm, "OnConfirmClick");
            Play.Run(30);
            Assert.Equal("Equip", Play.Text(wheel + "/Button/Label"));
            Play.Tap(wheel, "OnButtonClick");
            Play.Run(30);
        }

        [Fact]
        public void BuyingAsksSpendsCoinsAddsTheGunAndEquippingGivesItToTheTrooper()
        {
            Play.BootToLobby("Main", _folder);
            var wheel = OpenShopAtM16("Main");
            var inventory = Play.Get<IInventoryModel>();
            var key = Selected.TrooperKey;
            var old = inventory.GetById(Selected.WeaponInventoryId);
            var others = Play.Get<ITeamModel>().List.Where(t => t != Selected).ToDictionary(t => t.TrooperKey, t => t.WeaponInventoryId);
            var coins = Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin);
            var m16s = inventory.GetCountByKey("m16");

            BuyAndEquip("Main", wheel);

            Assert.Equal(coins - 1000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
            Assert.Equal(m16s + 1, inventory.GetCountByKey("m16"));
            var gun = inventory.GetById(Selected.WeaponInventoryId);
            Assert.Equal("m16", gun.ItemKey);
            Assert.True(gun.IsUsed);
            Assert.False(old.IsUsed);
            Assert.Null(Play.Find(wheel));
            Assert.Contains("Damage: 120", Play.Text("Main/ScreenManager/Screens/TrooperScreen(Clone)/WeaponInfo"));
            Assert.All(Play.Get<ITeamModel>().List.Where(t => t.TrooperKey != key), t => Assert.Equal(others[t.TrooperKey], t.WeaponInventoryId));

            Play.BootToLobby("Main", _folder);
            Assert.Equal("m16", Play.Get<IInventoryModel>().GetById(Play.Get<ITeamModel>().GetByKey(key).WeaponInventoryId).ItemKey);
            Assert.Equal(coins - 1000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }

        [Fact]
        public void LockedGunsDoNothingAndTooFewCoinsLeadToTheCoinShop()
        {
            Play.BootToLobby("Main", _folder);
            var wheel = OpenShopAtM16("Main");
            var wallet = Play.Get<IWalletModel>();
            var coins = wallet.GetBalance(CurrencyType.Coin);

            // Every gun but the m16 unlocks above level 1.
            Assert.Null(Host.Execute("click " + wheel + " 20"));
            Play.Run(60);
            Assert.True(Play.At<WeaponMove>(wheel).SelectedWeapon.IsLocked);
            Assert.Equal("Locked", Play.Text(wheel + "/Button/Label"));
            Play.Tap(wheel, "OnButtonClick");
            Play.Run(10);
            Assert.Null(Play.Find("Main/ScreenManager/Panels/ConfirmPanel(Clone)"));
            Assert.Equal(coins, wallet.GetBalance(CurrencyType.Coin));

            Assert.Null(Host.Execute("click " + wheel + " -20"));
            Play.Run(60);
            Assert.Equal("m16", Play.At<WeaponMove>(wheel).SelectedWeapon.MetaKey);
            wallet.Withdraw(new CurrencyVo(CurrencyType.Coin, wallet.GetBalance(CurrencyType.Coin) - 999));

            Play.Tap(wheel, "OnButtonClick");

            Assert.True(Play.RunUntil(() => Play.Current == "CoinShopScreen"), "the coin shop did not open");
            Assert.Null(Play.Find("Main/ScreenManager/Panels/ConfirmPanel(Clone)"));
            Assert.Equal(999, wallet.GetBalance(CurrencyType.Coin));
        }

        [Fact]
        public void WheelListsTheTroopersOwnSkillThenTheRelatedSkillThenTheRest()
        {
            Play.BootToLobby("Main", _folder);
            var wheel = OpenShop("Main", "m16");

            // The m16's trooper is red: the ak47 is red too, the m110 blue (red's related skill).
            var views = Play.At<WeaponMove>(wheel).WeaponsImage.Select(t => t.GetComponent<ShopItemView>());
            Assert.Equal(new[] { "m16", "ak47", "m110", "m60" }, views.OrderBy(v => v.SlotId).Select(v => v.MetaKey));
        }

        [Fact]
        public void DragReleasedOffTheWheelStillTurnsItOneWeaponOn()
        {
            Play.BootToLobby("Main", _folder);
            var wheel = OpenShop("Main", "m60");
            var point = Camera.main.WorldToScreenPoint(Play.Find(wheel).transform.position);
            point.z = 0f;

            // The 20-pixel drag of a click, then the finger slides off the wheel and lifts there.
            Input.SetMousePosition(point);
            Input.SetMouseButton(0, true);
            for (var x = 0; x <= 20; x += 5)
            {
                Input.SetMousePosition(point + new Vector3(x, 0f, 0f));
                Engine.Step();
            }
            Input.SetMousePosition(point + new Vector3(20f, 2000f, 0f));
            Engine.Step();
            Input.SetMouseButton(0, false);
            Play.Run(60);

            Assert.Equal("m16", Play.At<WeaponMove>(wheel).SelectedWeapon.MetaKey);
            Assert.Equal("1000", Play.Text(wheel + "/Button/Label"));
        }

        [Fact]
        public void OnlineBuyingAndEquippingGoThroughTheServer()
        {
            TrooperPlay.BootKnownDevice(_folder);
            var wheel = OpenShopAtM16("Server");
            var key = Selected.TrooperKey;
            var coins = Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin);

            BuyAndEquip("Server", wheel);
            Assert.Equal(coins - 1000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));

            Play.BootToLobby("Server", _folder);
            Assert.Equal("m16", Play.Get<IInventoryModel>().GetById(Play.Get<ITeamModel>().GetByKey(key).WeaponInventoryId).ItemKey);
            Assert.Equal(coins - 1000, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
        }

        // The inventory under the shop: a second load keeps new ids after the saved ones, and a key
        // or type with no entries gives nothing.
        [Fact]
        public void InventoryLoadedTwiceAndKeysOrTypesWithNoEntries()
        {
            Play.BootToLobby("Main", _folder);
            var inventory = Play.Get<IInventoryModel>();
            var saved = Play.Get<IPlayerModel>().Player.Inventory.Max(i => i.Id);
            inventory.Load();
            Assert.Equal(saved + 1, inventory.Add(Play.Get<IItemModel>().GetByKey("m16"), 0));

            Assert.Empty(inventory.GetAllUnused(ItemType.Armor));
            while (inventory.GetCountByKey("m60") > 0)
            {
                inventory.RemoveByKey("m60");
            }
            inventory.RemoveByKey("m60");
            Assert.Equal(0, ((InventoryModel)inventory).GetUnlockLevelByKey("m60"));
        }
    }
}
