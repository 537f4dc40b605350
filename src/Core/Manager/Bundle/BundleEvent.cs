/*
 * Outcomes of loading a bundle: either loaded, or failed with an error.
 */
namespace Assets.Scripts.Core.Manager.Bundle
{
    public enum BundleEvent
    {
        Loaded,
        Error
    }
}
