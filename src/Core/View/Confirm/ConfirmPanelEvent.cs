/*
 * Two confirm-panel values: Cancel is 0 and Confirm is 1.
 */
namespace Assets.Scripts.Core.View.Confirm
{
    public enum ConfirmPanelEvent {
        Cancel,
        Confirm
    }
}
