// Tests of the online server commands against the stand-in game server: what a screen sends is
// kept in the server's record, and a restart of the known device shows it (the gun shop's and the
// trooper screen's own tests cover weapons and training).
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.context.impl;
using Xunit;

namespace Game.Tests.Jobs.Server
{
    public class ServerRecordTests
    {
        [Fact]
        public void SettingsChangedOnlineAreWhatTheKnownDevicesRestartShows()
        {
            var folder = ServerErrorTests.KnownDeviceAtLobby();
            Play.Tap("Server/TopBar", "OnSettingsClicked");
            Assert.True(Play.RunUntil(() => Play.Current == "SettingsScreen"));
            Play.Run(2);
            // As the music slider sets it.
            Play.Get<IPlayerModel>().Settings.Music = 0.25f;
            Play.Tap("Server/ScreenManager/Screens/SettingsScreen(Clone)", "OnBackClick");
            Play.Run(30);

            Play.BootToLobby("Server", folder);

            Assert.Equal(0.25f, Play.Get<IPlayerModel>().Settings.Music);
        }

        // A grenade bought on the map, one thrown from the HUD and one picked up in the level, as
        // they send them: the server charges the purchase and counts each grenade (the bought one
        // is dropped as a pick-up that is not reported again).
        [Fact]
        public void GrenadesBoughtThrownAndCollectedOnlineAreWhatTheRestartShows()
        {
            var folder = ServerErrorTests.KnownDeviceAtLobby();
            var coins = Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin);
            var grenades = Play.Get<IWalletModel>().GetBalance(CurrencyType.Grenade);
            foreach (var sent in new[] { ServerEvent.BuyGrenade, ServerEvent.ThrowGrenade, ServerEvent.CollectGrenade })
            {
                MVCSContext.firstContext.dispatcher.Dispatch(sent, 1);
                Play.Run(10);
            }

            Play.BootToLobby("Server", folder);

            Assert.Equal(coins - 500, Play.Get<IWalletModel>().GetBalance(CurrencyType.Coin));
            Assert.Equal(grenades + 1, Play.Get<IWalletModel>().GetBalance(CurrencyType.Grenade));
        }
    }
}
