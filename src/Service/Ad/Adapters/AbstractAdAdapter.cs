using System.Collections;
using Assets.Scripts.Service.Ad.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// Base of the adapters. Duration is the number of seconds (real time) that must pass after
    /// Init or the last show before a timed show. The ad network here has an ad ready as soon as
    /// it is loaded, and an ad plays for one frame and ends as watched. A shown ad is used up; the
    /// adapter loads the next one when it closes.
    /// </summary>
    public abstract class AbstractAdAdapter : IAdAdapter
    {
        private IAdServiceInternal _adService;
        private string _zone;
        private float _lastShowTime;
        private bool _showing;

        public int Duration { get; set; }

        public int Count { get; set; }

        public int RewardAmount { get; set; }

        public string ZoneId { get; set; }

        public bool IsLoaded { get; private set; }

        public bool IsTimeUp
        {
            get { return RemainingTime <= 0; }
        }

        public int RemainingTime
        {
            get { return Mathf.Max(0, Mathf.CeilToInt(_lastShowTime + Duration - Time.realtimeSinceStartup)); }
        }

        public virtual void Init(IAdServiceInternal adservice, string zone)
        {
            _adService = adservice;
            _zone = zone;
            _lastShowTime = Time.realtimeSinceStartup;
        }

        public void Load()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// With time set, the ad is refused until IsTimeUp.
        /// </summary>
        public bool Show(bool time)
        {
            if (!IsLoaded || _showing || (time && !IsTimeUp))
            {
                return false;
            }

            Debug.Log(GetType().Name + " shows " + ZoneId);

            IsLoaded = false;
            _showing = true;
            _lastShowTime = Time.realtimeSinceStartup;

            _adService.OnAdOpening(_zone);
            _adService.StartCoroutine(Play());

            return true;
        }

        /// <summary>
        /// Closes an ad that is showing; it counts as not watched.
        /// </summary>
        public void Hide()
        {
            if (_showing)
            {
                Close(0);
            }
        }

        private IEnumerator Play()
        {
            yield return null;

            // Hide may have closed it meanwhile.
            if (_showing)
            {
                Close(RewardAmount);
            }
        }

        private void Close(int rewardAmount)
        {
            _showing = false;
            Load();
            _adService.OnAdClosed(_zone, rewardAmount);
        }
    }
}
