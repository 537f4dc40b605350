/*
 * Mission contract exposing a read-only Current MissionVo and a settable CurrentLevel, alongside
 * NextLevel, ResetCurrentLevel and two SetCurrent*ById methods. Id lookups return a LevelVo or a
 * MissionVo. LastLevelIdByMissionId maps a mission id to an int. SetQuestCompleted takes a
 * QuestType.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Mission
{
    public interface IMissionModel
    {
        MissionVo Current { get; }
        LevelVo CurrentLevel { get; set; }
        bool IsMissionCompleted { get; }
        List<MissionVo> List { get; }
        void ResetCurrentLevel();
        void NextLevel();
        void SetCurrentLevelById(int id);
        void SetCurrentById(int id);
        void SetQuestCompleted(QuestType questType);
        void Load();
        void Load(MissionGroupVo missionGroupVo);
        LevelVo GetLevelById(int id);
        MissionVo GetById(int id);
        int LevelCount { get; }
        int MissionCount { get; }
        int LastLevelIdByMissionId(int id);
        bool HasSurvivalQuest { get; }
        void Reset();
    }
}
