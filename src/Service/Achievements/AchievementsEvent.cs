/*
 * Achievement values: DataReady 0, Unlocked 1.
 */
namespace Assets.Scripts.Service.Achievements
{
    public enum AchievementsEvent
    {
        DataReady,
        Unlocked
    }
}
