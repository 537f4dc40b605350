namespace Assets.Scripts.Service.Authentication
{
    /// <summary>
    /// Sign-in results. The event data is the ServiceType of the service that sent it.
    /// </summary>
    public enum AuthenticationEvent
    {
        LoggedIn,
        LoginError,
        Logout
    }
}
