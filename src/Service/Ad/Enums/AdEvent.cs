/*
 * Ad values: AdClosed 0, AdOpening 1.
 */
namespace Assets.Scripts.Service.Ad.Enums
{
    public enum AdEvent
    {
        AdClosed, 
        AdOpening
    }
}
