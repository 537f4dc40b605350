/*
 * Serializable entry describing another game: its id, bundle identifier, image path and store
 * links. Image and IsReady are excluded from serialization and are meant to be set at runtime.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Core.View.OtherGames
{
    [Serializable]
    public class OtherGameData
    {
        public int Id;
        public string BundleIdentifier;
        public string ImagePath;
        public string Link;
        public string AppStoreLink;

        [NonSerialized]
        public Sprite Image;

        [NonSerialized]
        public bool IsReady;
    }
}
