/*
 * Lobby values: Clicked 0, FocusCamera 1.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LobbyEvent
    {
        Clicked,
        FocusCamera
    }
}
