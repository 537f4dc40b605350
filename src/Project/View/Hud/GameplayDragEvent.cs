/*
 * Gameplay drag values numbered 0 to 5, ThrowGrenade first and OpenMap last.
 */
namespace Assets.Scripts.Project.View.Hud
{
    public enum GameplayDragEvent
    {
        ThrowGrenade,
        ThrowBazooka,
        ThrowMissile,
        TrooperStopping,
        TrooperMoveActive,
        OpenMap
    }
}
