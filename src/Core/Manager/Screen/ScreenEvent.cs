/*
 * Four screen values, numbered 0 to 3 in declaration order, ChangeScreen first.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
    public enum ScreenEvent
    {
        ChangeScreen,
        ShowLoader,
        HideLoader,
        OpenPanel
    }
}
