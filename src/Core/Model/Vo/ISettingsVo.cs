/*
 * Read-write settings record; Quality is a short, so values above 32767 cannot be stored in it.
 */
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Core.Model.Vo
{
    public interface ISettingsVo
    {
        float Music { get; set; }
        float Effects { get; set; }
        short Quality { get; set; }
        string Language { get; set; }
        bool RemoveAds { get; set; }
        int UserId { get; set; }
    }
}
