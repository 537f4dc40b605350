/*
 * Asset holding mission definitions and level definitions as two separate lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionDataObject : ScriptableObject
    {
        public List<MissionVo> List;
        public List<LevelVo> LevelList;
    }
}
