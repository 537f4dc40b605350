namespace Assets.Scripts.Service.Authentication.Imp.View
{
    /// <summary>
    /// Sent by GooglePlayToggleView when its button is pressed.
    /// </summary>
    public enum GooglePlayToggleEvent
    {
        Click
    }
}
