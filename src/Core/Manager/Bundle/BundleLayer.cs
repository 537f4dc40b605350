/*
 * Layers that group loaded bundles: three common layers and six special ones.
 */
namespace Assets.Scripts.Core.Manager.Bundle
{
    public enum BundleLayer
    {
        Common,
        Common2,
        Common3,

        Special1,
        Special2,
        Special3,
        Special4,
        Special5,
        Special6,
    }
}
