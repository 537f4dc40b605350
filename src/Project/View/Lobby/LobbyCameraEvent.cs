/*
 * Lobby camera values numbered 0 to 5; a member named CloseSelectTeamScreenElements also exists in
 * GamePlayEvent.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LobbyCameraEvent
    {
        ClickedTrooper,
        ClickedTrooperInfo,
        ClearTopBar,
        MapScreen,
        MissionScreen,
        CloseSelectTeamScreenElements
    }
}
