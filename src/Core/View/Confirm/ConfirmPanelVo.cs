using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Core.View.Confirm
{
    /// <summary>
    /// Texts and callbacks of a confirm or alert panel. Name picks the prefab, and OnCancel and
    /// NotCancellable come from PanelVo.
    /// </summary>
    public class ConfirmPanelVo : PanelVo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string ButtonLabel { get; set; }
        public string CancelButtonLabel { get; set; }
        /// <summary>
        /// Name of the icon sprite the panel shows.
        /// </summary>
        public string Icon { get; set; }
        public PanelCallback OnConfirm { get; set; }
    }
}
