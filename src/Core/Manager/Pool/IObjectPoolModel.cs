/*
 * String-keyed GameObject pool contract: Pool takes a template and a count per key, and Get,
 * Return and Has all address that same key.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Pool
{
    public interface IObjectPoolModel
    {
        void Pool(string key, GameObject template, int count, int sleepPadding = 1);
        GameObject Get(string key);
        void Return(string key, GameObject used, int sleepPadding = 1);
        void HideAll();
        bool Has(string key);
    }
}
