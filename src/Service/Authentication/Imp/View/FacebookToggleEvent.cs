namespace Assets.Scripts.Service.Authentication.Imp.View
{
    /// <summary>
    /// Sent by FacebookToggleView when its button is pressed.
    /// </summary>
    public enum FacebookToggleEvent
    {
        Click
    }
}
