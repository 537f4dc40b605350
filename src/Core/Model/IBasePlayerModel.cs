/*
 * Base player contract: settable Settings and User records plus Reset.
 */
using Assets.Scripts.Core.Model.Vo;

namespace Assets.Scripts.Core.Model
{
    public interface IBasePlayerModel
    {
        ISettingsVo Settings { get; set; }
        UserVo User { get; set; }
        void Reset();
    }
}
