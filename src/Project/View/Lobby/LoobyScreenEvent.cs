/*
 * Lobby screen values numbered 0 to 4, EffectSound first and GameStart last.
 */
namespace Assets.Scripts.Project.View.Lobby
{
    public enum LoobyScreenEvent
    {
        EffectSound,
        Settings,
        DailyReward,
        Quit,
        GameStart
    }
}
