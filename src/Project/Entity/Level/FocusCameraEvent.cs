/*
 * Focus camera has one value, ActiveInput, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum FocusCameraEvent
    {
        ActiveInput
    }
}
