/*
 * Mission level values: Attack 0, Defense 1, Stealth 2.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum MissionLevelType
    {
        Attack,
        Defense,
        Stealth
    }
}
