/*
 * Ad adapter contract: Init takes an IAdServiceInternal and a zone string, and Show takes a bool
 * and returns a bool. Duration, Count and RewardAmount are read-write ints, while RemainingTime is
 * read-only. IsLoaded and IsTimeUp are read-only flags.
 */
namespace Assets.Scripts.Service.Ad.Interfaces
{
    public interface IAdAdapter
    {
        void Init(IAdServiceInternal adservice, string zone);

        void Load();

        bool Show(bool time);

        void Hide();

        bool IsLoaded { get; }

        bool IsTimeUp { get; } 

        int Duration { get; set; }

        int RemainingTime { get; }

        int Count { get; set; }

        int RewardAmount { get; set; }

        string ZoneId { get; set; }
    }
}
