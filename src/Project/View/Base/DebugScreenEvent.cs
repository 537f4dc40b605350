/*
 * Debug screen values: Reset 0, Success 1, Fail 2.
 */
namespace Assets.Scripts.Project.View.Base
{
    public enum DebugScreenEvent
    {
        Reset,
        Success,
        Fail
    }
}
