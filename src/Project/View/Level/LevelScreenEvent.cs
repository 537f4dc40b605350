/*
 * Level screen values numbered 0 to 3: EffectSound, Abort, Next, Previous.
 */
namespace Assets.Scripts.Project.View.Level
{
    public enum LevelScreenEvent
    {
        EffectSound,
        Abort,
        Next,
        Previous
    }
}
