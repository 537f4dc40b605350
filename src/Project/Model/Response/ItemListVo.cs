/*
 * Serializable wrapper holding an array of ItemVo under the field groupList.
 */
using System;
using Assets.Scripts.Project.Model.Item;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class ItemListVo
    {
        public ItemVo[] groupList;
    }
}
