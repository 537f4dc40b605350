namespace Assets.Scripts.Service.Authentication.Imp.View
{
    /// <summary>
    /// Sent by GameCenterToggleView when its button is pressed.
    /// </summary>
    public enum GameCenterToggleEvent
    {
        Click
    }
}
