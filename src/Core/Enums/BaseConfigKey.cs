/*
 * Keys that name base configuration values, such as version and other-games data.
 */
namespace Assets.Scripts.Core.Enums
{
    public enum BaseConfigKey
    {
        ShowRateUsPanelAfterEveryLevel,
        Version,
        OtherGames,
        OtherGamesData
    }
}
