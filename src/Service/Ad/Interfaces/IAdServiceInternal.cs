using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Interfaces
{
    /// <summary>
    /// The side of the ad service that its adapters call back.
    /// </summary>
    public interface IAdServiceInternal
    {
        /// <summary>
        /// Runs an adapter's coroutine, as adapters are not MonoBehaviours.
        /// </summary>
        Coroutine StartCoroutine(IEnumerator routine);

        void OnAdOpening(string zone);

        /// <summary>
        /// rewardAmount is the adapter's RewardAmount for a watched ad and 0 for one cut short.
        /// </summary>
        void OnAdClosed(string zone, int rewardAmount);
    }
}
