/*
 * Player values: LevelUp 0, XpChanged 1.
 */
namespace Assets.Scripts.Project.Events
{
    public enum PlayerEvent {
        LevelUp,
        XpChanged
    }
}
