/*
 * Map screen values numbered 0 to 4, Back first and BuyGrenade last.
 */
namespace Assets.Scripts.Project.View.Map
{
    public enum MapScreenEvent
    {
        Back,
        Abort,
        Restart,
        Setting,
        BuyGrenade
    }
}
