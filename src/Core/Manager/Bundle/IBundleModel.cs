/*
 * Contract for loading named bundles into a layer and for clearing one or several layers.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Bundle
{
    public interface IBundleModel
    {
        void LoadBundle(string name, BundleLayer layer, bool load = false);
        void Clear(BundleLayer layer, bool clearAll = true);
        void ClearLayers(BundleLayer[] layers);
    }
}
