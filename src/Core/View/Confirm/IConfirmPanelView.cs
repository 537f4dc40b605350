/*
 * Confirm panel view extending IPanelView with write-only texts and icon name, which callers can
 * set but never read back.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Core.View.Confirm
{
    public interface IConfirmPanelView : IPanelView
    {
        string Title { set; }
        string Description { set; }
        string ConfirmButtonLabel { set; }
        string CancelButtonLabel { set; }
        string IconName { set; }
    }
}
