using System;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Bundle
{
    /// <summary>
    /// What BundleModel keeps for one bundle. It is also the data of BundleEvent.Loaded and
    /// BundleEvent.Error, where Name tells listeners which bundle the event is about.
    /// </summary>
    public class BundleLoadData : IDisposable
    {
        public string Name { get; set; }
        public BundleLayer Layer { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// When set, every asset of the bundle is loaded as soon as the bundle arrives.
        /// </summary>
        public bool Load { get; set; }
        public AssetBundle Bundle { get; set; }

        /// <summary>
        /// Drops the bundle reference once the bundle has been unloaded.
        /// </summary>
        public void Dispose()
        {
            Bundle = null;
        }
    }
}
