/*
 * Serializable list of item definitions, the source used by ItemModel.Load(ItemGroupVo).
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemGroupVo
    {
        public List<ItemVo> ItemList;
    }
}
