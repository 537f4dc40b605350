/*
 * Single fire-behaviour value, PlaySoundEffect, numbered 0.
 */
namespace Assets.Scripts.Project.Behaviour
{
    public enum FireBehaviourEvent
    {
        PlaySoundEffect
    }
}
