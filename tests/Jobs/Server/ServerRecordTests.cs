// Tests of the online server commands against the stand-in game server: what the lobby's screens
// send (a weapon bought and equipped, a skill trained, settings changed) is kept in the server's
// record, and a restart of the known device shows it.
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.context.impl;
using Xunit;

namespace Game.Tests.Jobs.Server
{
    public class ServerRecordTests
    {
        [Fact]
        public void KnownDevicesRestartShowsWhatTheServerKept()
        {
            var folder = ServerErrorTests.KnownDeviceAtLobby();
            var dispatcher = MVCSContext.firstContext.dispatcher;
            var team = Play.Get<ITeamModel>();
            var owned = Play.Get<IInventoryModel>().GetByKey("ak47").Count;

            // As the gun shop, trooper screen and settings panel send them.
            dispatcher.Dispatch(ServerEvent.BuyItem, "ak47");
            team.Selected = team.GetByKey("char01");
            dispatcher.Dispatch(ServerEvent.UpgradeTrooper, SkillValueType.Health);
            Play.Get<IPlayerModel>().Settings.Music = 0.25f;
            dispatcher.Dispatch(ServerEvent.ChangeSettings);
            Play.Run(30);
            // The client's own state follows the answers it got; the bought weapon is then equipped.
            var bought = Play.Get<IInventoryModel>().GetByKey("ak47");
            Assert.Equal(owned + 1, bought.Count);
            team.Selected.WeaponInventoryId = bought.Last().Id;
            dispatcher.Dispatch(ServerEvent.EquipItem);
            Play.Run(30);

            Play.BootToLobby("Server", folder);

            Assert.Equal(owned + 1, Play.Get<IInventoryModel>().GetByKey("ak47").Count);
            Assert.Equal(2, Play.Get<ITeamModel>().GetByKey("char01").GetSkillLevel(SkillValueType.Health));
            Assert.Equal(bought.Last().Id, Play.Get<ITeamModel>().GetByKey("char01").WeaponInventoryId);
            var wallet = Play.Get<IWalletModel>();
            Assert.Equal(100000 - 2500, wallet.GetBalance(CurrencyType.Coin));
            Assert.Equal(200 - 10, wallet.GetBalance(CurrencyType.Medal));
            Assert.Equal(0.25f, Play.Get<IPlayerModel>().Settings.Music);
        }
    }
}
