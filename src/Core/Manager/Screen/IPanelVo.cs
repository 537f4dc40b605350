/*
 * Panel data contract with a read-only Name and a settable NotCancellable flag.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
    public interface IPanelVo
    {
        string Name { get; }
        bool NotCancellable { get; set; }
    }
}
