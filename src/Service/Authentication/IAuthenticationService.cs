namespace Assets.Scripts.Service.Authentication
{
    /// <summary>
    /// A sign-in provider. Login and Logout report back through AuthenticationEvent.
    /// </summary>
    public interface IAuthenticationService
    {
        void Login();

        void Logout();

        bool Connected { get; }

        string Username { get; }

        string UserId { get; }

        /// <summary>
        /// The provider's token, which the backend uses to link the account.
        /// </summary>
        string AccessToken { get; }
    }
}
