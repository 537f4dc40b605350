/*
 * Level button values numbered 0 to 3: EffectSound, Update, Click, PlayIntro.
 */
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.View.Level
{
    public enum LevelButtonEvent
    {
        EffectSound,
        Update,
        Click,
        PlayIntro
    }
}
