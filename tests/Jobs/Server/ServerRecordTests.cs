// Tests of the online server commands against the stand-in game server: what a screen sends is
// kept in the server's record, and a restart of the known device shows it (the gun shop's and the
// trooper screen's own tests cover weapons and training).
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.Player;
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
            Assert.True(Play.RunUntil(() => Play.Get<IScreenModel>().Current == "SettingsScreen"));
            Play.Run(2);
            // As the music slider sets it.
            Play.Get<IPlayerModel>().Settings.Music = 0.25f;
            Play.Tap("Server/ScreenManager/Screens/SettingsScreen(Clone)", "OnBackClick");
            Play.Run(30);

            Play.BootToLobby("Server", folder);

            Assert.Equal(0.25f, Play.Get<IPlayerModel>().Settings.Music);
        }
    }
}
