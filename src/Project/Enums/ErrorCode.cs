/*
 * Error code values numbered 0 to 3, with ServerDown first and the default.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum ErrorCode
    {
        ServerDown,
        NoConnection,
        ServerError,
        PurchaseError
    }
}
