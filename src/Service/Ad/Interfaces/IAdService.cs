/*
 * Ad service contract: Init takes an IList of AdEntry, and Show and Hide work per zone string,
 * with Show also taking an AdShowType.
 */
using System.Collections.Generic;
using Assets.Scripts.Service.Ad.Enums;

namespace Assets.Scripts.Service.Ad.Interfaces
{
    public interface IAdService
    {
        int CurrentRewardAmount { get; }
        void Init(IList<AdEntry> list);
        bool Show(string zone, AdShowType type);
        void Hide(string zone);
    }
}
