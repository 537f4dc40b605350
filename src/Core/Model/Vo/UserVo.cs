/*
 * Serializable user record holding an id, purchased product ids and an integer save time; the id
 * and the list default to an empty string and an empty list.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Core.Model.Vo
{
    [Serializable]
    public class UserVo
    {
        public string Id = string.Empty;
        public List<string> PurchasedProductIds = new List<string>();
        
        public int LastSavedTime;
    }
}
