/*
 * Service platform values numbered 0 to 5; the first member is the default and Local is last.
 */
namespace Assets.Scripts.Service
{
    public enum ServiceType
    {
        GooglePlay,
        Facebook,
        GameCenter,
        Unity,
        Firebase,
        Local
    }
}
