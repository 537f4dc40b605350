/*
 * Purchasing values numbered 0 to 4, with Started first; Completed, Canceled and Failed follow
 * Approved.
 */
namespace Assets.Scripts.Project.Services {
    public enum PurchasingEvent {
        Started,
        Approved,
        Completed,
        Canceled,
        Failed
    }
}
