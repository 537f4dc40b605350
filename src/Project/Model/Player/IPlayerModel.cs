/*
 * Player contract extending IBasePlayerModel, so it also carries Settings, User and Reset. It adds
 * stats, extra settings and a PlayerVo, plus XP methods: UpdateXp takes a float, GetRequiredXp
 * returns an int and GetCurrentXpPercentage returns a float. A trooper upgrade is keyed by a
 * string and a SkillValueType. Load has three overloads.
 */
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Player
{
    public interface IPlayerModel : IBasePlayerModel
    {
        StatsVo Stats { get; set; }
        ExtraSettingsVo ExtraSettings { get; set; }
        PlayerVo Player { get; set; }
        bool IsNewUser { get; set; }
        void LevelUp();
        void UpdateXp(float xp);
        void TrooperLevelUp(string trooperKey, SkillValueType type);
        int GetRequiredXp();
        void Load();
        float GetCurrentXpPercentage();
        int GetScoreByType(ScoreType type);
        void Load(PlayerVo player);
        void Load(XpGroupVo xpData, ScoreGroupVo scoreData, SettingsVo settings);
    }
}
