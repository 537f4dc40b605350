/*
 * Config key values numbered 0 to 4, RewardedInterval first.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum ConfigKey
    {
        RewardedInterval,
        RewardedAdUnitId,
        InterstitailAdUnitId,
        InterstitailEveryRequest,
        BannerAdUnitId
    }
}
