namespace Assets.Scripts.Project.Enums
{
    /// <summary>
    /// Keys of the player's statistic counters, kept by StatisticModel under their names. No
    /// counter is recorded yet.
    /// </summary>
    public enum StatType
    {
    }
}
