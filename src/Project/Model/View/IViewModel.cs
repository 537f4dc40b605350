/*
 * View helper contract: audio, screen changes and text lookup by string key, a top bar set from
 * any number of TopBarElements, and a read-write LobbyCameraView.
 */
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;

namespace Assets.Scripts.Project.Model.View
{
    public interface IViewModel
    {
        void PlayAudio(string key);
        void ChangeScreen(string key);
        void ChangeTopBar(params TopBarElements[] topBarElements);
        string GetText(string key, params object[] args);
        LobbyCameraView LobbyCamera { get; set; }
    }
}
