/*
 * Serializable pair of mission and level lists, shaped like MissionDataObject but not an asset.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionGroupVo
    {
        public List<MissionVo> MissionList;
        public List<LevelVo> LevelList;
    }
}
