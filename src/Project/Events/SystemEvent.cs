/*
 * System values numbered 0 to 8; Quit is 0 and therefore the default.
 */
namespace Assets.Scripts.Project.Events
{
    public enum SystemEvent
    {
        Quit,
        CheckVersion,
        RateUsRequest,
        LevelCameraReady,
        UserChecked,
        InitGame,
        OpenLobby,
        OpenMissionScreen,
        ServerError
    }
}
