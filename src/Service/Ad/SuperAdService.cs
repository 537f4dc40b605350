using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Ad
{
    /// <summary>
    /// Shows ads through one adapter per zone and sends AdEvent.AdOpening and AdEvent.AdClosed
    /// with the zone as data. Init replaces the zones set before.
    /// </summary>
    public class SuperAdService : IAdService, IAdServiceInternal
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private Dictionary<string, AdEntry> _entries;

        /// <summary>
        /// Set when an ad closes: the adapter's RewardAmount if it was watched, else 0.
        /// </summary>
        public int CurrentRewardAmount { get; private set; }

        public void Init(IList<AdEntry> list)
        {
            _entries = new Dictionary<string, AdEntry>();

            foreach (var entry in list)
            {
                entry.Adapter.Init(this, entry.Zone);
                entry.Adapter.Load();
                _entries[entry.Zone] = entry;
            }
        }

        /// <summary>
        /// Now shows at once. Timer shows once the adapter's Duration has passed since its last
        /// show. Counter shows on every Count-th request of the zone; a refused request still
        /// counts.
        /// </summary>
        public bool Show(string zone, AdShowType type)
        {
            AdEntry entry;
            if (!_entries.TryGetValue(zone, out entry))
            {
                Debug.LogWarning("No ad zone " + zone);
                return false;
            }

            if (type == AdShowType.Counter)
            {
                entry.CurrentCount++;
                if (entry.CurrentCount < entry.Adapter.Count)
                {
                    return false;
                }
            }

            var shown = entry.Adapter.Show(type == AdShowType.Timer);

            if (shown && type == AdShowType.Counter)
            {
                entry.CurrentCount = 0;
            }

            return shown;
        }

        public void Hide(string zone)
        {
            AdEntry entry;
            if (_entries.TryGetValue(zone, out entry))
            {
                entry.Adapter.Hide();
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return contextView.GetComponent<ContextView>().StartCoroutine(routine);
        }

        public void OnAdOpening(string zone)
        {
            CurrentRewardAmount = 0;
            dispatcher.Dispatch(AdEvent.AdOpening, zone);
        }

        public void OnAdClosed(string zone, int rewardAmount)
        {
            CurrentRewardAmount = rewardAmount;
            dispatcher.Dispatch(AdEvent.AdClosed, zone);
        }
    }
}
