/*
 * Rate-us panel values: Rate is 0, Cancel is 1.
 */
namespace Assets.Scripts.Core.View
{
    public enum RateUsPanelEvent {
        Rate,
        Cancel
    }
}
