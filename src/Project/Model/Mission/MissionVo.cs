/*
 * Serializable mission record. NextMissionId 0 means no following mission. Levels is skipped by
 * serialization and rebuilt by MissionModel.Load.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionVo
    {
        public int MetaIndex;
        public int NextMissionId;
        public int PreMissionId;
        public int FirstLevelId;
        [NonSerialized]
        public List<LevelVo> Levels;
    }
}
