/*
 * Login type values numbered 0 to 3, with DEVICE first and the default.
 */
namespace Assets.Scripts.Project.Services.Enum
{
    public enum LoginType
    {
        DEVICE,
        GAMECENTER,
        FACEBOOK,
        GOOGLE
    }
}
