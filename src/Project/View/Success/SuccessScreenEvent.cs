/*
 * Success screen values: Confirm 0, PlayMusic 1.
 */
namespace Assets.Scripts.Project.View.Success
{
    public enum SuccessScreenEvent
    {
        Confirm,
        PlayMusic
    }
}
