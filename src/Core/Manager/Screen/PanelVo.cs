/*
 * Plain data for a panel: its Name, NotCancellable flag and OnCancel callback.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
    public class PanelVo : IPanelVo
    {
        public string Name { get; set; }
        public bool NotCancellable { get; set; }
        public PanelCallback OnCancel { get; set; }
    }
}
