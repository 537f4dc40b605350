/*
 * Asset holding display data for each item (name, thumbnail, mesh and audio clip). ItemModel loads
 * it and attaches each entry to the item with the same MetaKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemAssetDataObject : ScriptableObject
    {
        public List<ItemAssetVo> List;
    }

    [Serializable]
    public class ItemAssetVo
    {
        public string MetaKey;
        public string Name;
        public Sprite Thumbnail;
        public Mesh Model;
        public AudioClip AudioClip;
    }
}
