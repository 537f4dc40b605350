using System;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Scene
{
    /// <summary>
    /// What SceneModel keeps for one scene: the layer it sits on, the bundle it came from and the
    /// scene name taken from the bundle name.
    /// </summary>
    public class LoadData : IDisposable
    {
        public SceneLayer Layer { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Set only once the scene is added, from Name with its first letter upper-cased.
        /// </summary>
        public string SceneName { get; set; }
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
