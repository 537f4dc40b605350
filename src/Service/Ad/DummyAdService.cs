/*
 * Implements IAdService without doing anything: Init and Hide ignore their input, and Show never
 * displays an ad.
 */
using System.Collections.Generic;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;

namespace Assets.Scripts.Service.Ad
{
    public class DummyAdService : IAdService
    {
        public int CurrentRewardAmount { get; set; }

        public DummyAdService()
        {

        }

        public void Init(IList<AdEntry> list)
        {
           
        }

        public bool Show(string zone, AdShowType type)
        {
            // Always reports that no ad was shown, whatever the zone or type.
            return false;
        }

        public void Hide(string zone)
        {
           
        }
    }
}
