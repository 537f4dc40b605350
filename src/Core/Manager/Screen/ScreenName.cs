namespace Assets.Scripts.Core.Manager.Screen
{
    /// <summary>
    /// Screen and panel names, spelled as their prefabs. Back is not a prefab: ScreenManagerMediator
    /// reads it as the previous screen.
    /// </summary>
    public enum ScreenName
    {
        Back,
        HudScreen,
        ConfirmPanel
    }
}
