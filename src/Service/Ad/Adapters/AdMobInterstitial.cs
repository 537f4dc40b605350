using Assets.Scripts.Service.Ad.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// AdMob interstitial; ZoneId is the ad unit id.
    /// </summary>
    public class AdMobInterstitial : AbstractAdAdapter
    {
        public override void Init(IAdServiceInternal adservice, string zone)
        {
            base.Init(adservice, zone);
            Debug.Log("AdMob interstitial initialised for unit " + ZoneId);
        }
    }
}
