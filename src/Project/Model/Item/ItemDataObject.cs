/*
 * Asset listing item definitions, which ItemModel.Load reads from Resources under "ItemData".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemDataObject : ScriptableObject
    {
        public List<ItemVo> List;
    }
}
