namespace Assets.Scripts.Service.DailyReward
{
    /// <summary>
    /// The daily reward tied to an achievement. Nothing reads or fills it yet.
    /// </summary>
    public class DailyRewardVo
    {
    }
}
