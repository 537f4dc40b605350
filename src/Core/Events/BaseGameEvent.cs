/*
 * Lists base game events; saving the game is the only one.
 */
namespace Assets.Scripts.Core.Events
{
    public enum BaseGameEvent
    {
        SaveGame,
    }
}
