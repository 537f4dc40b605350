using Assets.Scripts.Service.Ad.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// Unity Ads rewarded video. The game is registered with Unity Ads by GameId.
    /// </summary>
    public class UnityRewarded : AbstractAdAdapter
    {
        public string GameId { get; set; }

        public override void Init(IAdServiceInternal adservice, string zone)
        {
            base.Init(adservice, zone);
            Debug.Log("Unity Ads initialised for game " + GameId + ", placement " + ZoneId);
        }
    }
}
