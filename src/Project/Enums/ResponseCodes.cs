/*
 * Integer response codes: login outcomes sit in the 100 range, and a separate code, 1000, marks a
 * connection from another device.
 */
namespace Assets.Scripts.Project.Enums
{
    public class ResponseCodes
    {
        public const int SuccessfullyLoggedIn = 100;
        public const int AlreadyLoggedIn = 101;
        public const int NewUser = 102;
        public const int NeedUpdate = 103;
        public const int ConnectedFromAnotherDevice = 1000;
    }
}
