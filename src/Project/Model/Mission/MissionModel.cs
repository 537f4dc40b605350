/*
 * Holds the mission and level catalog and tracks which mission and level are being played. Load
 * builds id maps from either a MissionGroupVo or the MissionData resource asset, links each level
 * to its mission and fills each mission's Levels. Every lookup and navigation method reads those
 * maps, so a successful Load must come first. NextLevel walks the NextLevelId and NextMissionId
 * chains, where 0 ends a chain, and registers each level it enters with the result model. Quest
 * completion is kept on the current level's QuestVo objects and announced through the injected
 * dispatcher.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Result;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Mission
{
    public class MissionModel : IMissionModel
    {
        /// <summary>
        /// Mission being played; only SetCurrentLevelById and NextLevel change it, not the
        /// CurrentLevel setter.
        /// </summary>
        private MissionVo _current;
        private LevelVo _currentLevel;
        /// <summary>
        /// MetaIndex to mission, built by Load; a duplicate MetaIndex makes Load throw.
        /// </summary>
        private Dictionary<int, MissionVo> _missionMap;
        /// <summary>
        /// Level Id to level, built by Load; it holds the levels of every mission, not just the
        /// current one.
        /// </summary>
        private Dictionary<int, LevelVo> _missionLevelMap;
        private List<MissionVo> _list;
        private List<LevelVo> _levelList;
        /// <summary>
        /// Set only when both missions and levels were found, so an empty source leaves Load able
        /// to run again.
        /// </summary>
        private bool _isLoaded;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
        [Inject]
        public IResultModel resultModel { get; set; }

        public MissionVo Current
        {
            get { return _current; }
        }

        public LevelVo CurrentLevel
        {
            get { return _currentLevel; }
            // Leaves Current as it is, so set a level of the current mission or use
            // SetCurrentLevelById.
            set { _currentLevel = value; }
        }

        public List<MissionVo> List
        {
            get { return _list; }
        }

        public List<LevelVo> LevelList
        {
            get { return _levelList; }
        }

        public int LevelCount
        {
            // _levelList stays null until Load assigns it; after Reset it is a new empty list,
            // giving 0.
            get { return _levelList.Count; }
        }

        /// <summary>
        /// Gives new empty lists rather than clearing the loaded ones, which are the data asset's
        /// own lists; a later Load reads them again.
        /// </summary>
        public void Reset()
        {
            _isLoaded = false;
            _current = null;
            _currentLevel = null;
            // Replaced only when already set, so a Reset before any Load leaves these null.
            if (_list != null)
            {
                _list = new List<MissionVo>();
            }
            if (_levelList != null)
            {
                _levelList = new List<LevelVo>();
            }
            if (_missionMap != null)
            {
                _missionMap.Clear();
            }
            if (_missionLevelMap != null)
            {
                _missionLevelMap.Clear();
            }
        }

        /// <summary>
        /// True when any quest of the current level is a Defend quest; CurrentLevel must be set.
        /// </summary>
        public bool HasSurvivalQuest
        {
            get
            {
                foreach (QuestVo questVo in CurrentLevel.QuestList)
                {
                    if (questVo.Type == QuestType.Defend)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// At a mission's last level (NextLevelId 0) this jumps to the next mission's first level,
        /// and does nothing when NextMissionId is also 0; otherwise it follows NextLevelId. For
        /// example, level 3 with NextLevelId 4 moves to level 4, and level 4 with NextLevelId 0 in
        /// a mission whose NextMissionId is 2 moves to mission 2's FirstLevelId.
        /// </summary>
        public void NextLevel()
        {
            if (IsMissionCompleted)
            {
                if (Current.NextMissionId == 0)
                {
                    return;
                }

                _current = _missionMap[Current.NextMissionId];
                _currentLevel = _missionLevelMap[_current.FirstLevelId];
                // ResultModel.Add sets an existing result's score to 0 instead of adding a second
                // result for the level.
                resultModel.Add(_currentLevel, 0);
            }
            else
            {
                // Only the level changes here; Current stays the same mission.
                _currentLevel = _missionLevelMap[_currentLevel.NextLevelId];
                resultModel.Add(_currentLevel, 0);
            }
        }

        /// <summary>
        /// Clears completion on every quest of the current level so it can be played again; does
        /// nothing when no level is current.
        /// </summary>
        public void ResetCurrentLevel()
        {
            if (_currentLevel == null)
            {
                return;
            }

            for (int i = 0; i < _currentLevel.QuestList.Length; i++)
            {
                _currentLevel.QuestList[i].IsCompleted = false;
            }
        }

        /// <summary>
        /// An empty mission or level list logs a warning and returns with _isLoaded false, leaving
        /// the maps partly built; a later call runs again from the start.
        /// </summary>
        public void Load(MissionGroupVo missionGroupVo)
        {
            if (_isLoaded)
            {
                return;
            }

            _list = missionGroupVo.MissionList;
            if (_list.Count == 0)
            {
                Debug.LogWarning("No mission found!");
                return;
            }

            _missionMap = new Dictionary<int, MissionVo>();

            foreach (MissionVo missionVo in _list)
            {
                // Levels is rebuilt on every load, so its contents and order come only from the
                // level loop below, which follows LevelList order.
                missionVo.Levels = new List<LevelVo>();
                _missionMap.Add(missionVo.MetaIndex, missionVo);
            }

            _levelList = missionGroupVo.LevelList;
            if (_levelList == null || _levelList.Count == 0)
            {
                Debug.LogWarning("No level found!");
                return;
            }

            _missionLevelMap = new Dictionary<int, LevelVo>();

            foreach (LevelVo levelVo in _levelList)
            {
                // Each level's MissionId must be a loaded MetaIndex or the indexer throws
                // KeyNotFoundException; a duplicate level Id throws on Add.
                levelVo.Mission = _missionMap[levelVo.MissionId];
                levelVo.Mission.Levels.Add(levelVo);
                _missionLevelMap.Add(levelVo.Id, levelVo);
            }


            _isLoaded = true;
        }

        /// <summary>
        /// Same steps as Load(MissionGroupVo), but reads the MissionData asset from Resources.
        /// </summary>
        public void Load()
        {
            if (_isLoaded)
            {
                return;
            }

            MissionDataObject missionDataSo = Resources.Load<MissionDataObject>("MissionData");

            _list = missionDataSo.List;
            if (_list.Count == 0)
            {
                Debug.LogWarning("No mission found!");
                return;
            }

            _missionMap = new Dictionary<int, MissionVo>();

            foreach (MissionVo missionVo in _list)
            {
                missionVo.Levels = new List<LevelVo>();
                _missionMap.Add(missionVo.MetaIndex, missionVo);
            }

            _levelList = missionDataSo.LevelList;
            if (_levelList.Count == 0)
            {
                Debug.LogWarning("No level found!");
                return;
            }

            _missionLevelMap = new Dictionary<int, LevelVo>();

            foreach (LevelVo levelVo in _levelList)
            {
                levelVo.Mission = _missionMap[levelVo.MissionId];
                levelVo.Mission.Levels.Add(levelVo);
                _missionLevelMap.Add(levelVo.Id, levelVo);
            }


            _isLoaded = true;
        }

        /// <summary>
        /// Makes this level and its mission current; an unknown id throws KeyNotFoundException.
        /// </summary>
        public void SetCurrentLevelById(int id)
        {
            _currentLevel = _missionLevelMap[id];
            _current = _currentLevel.Mission;
        }

        public void SetCurrentById(int id)
        {
            _current = _currentLevel.Mission;
        }

        /// <summary>
        /// A level with NextLevelId 0 is its mission's last, so this is true while that level is
        /// current.
        /// </summary>
        public bool IsMissionCompleted
        {
            get { return CurrentLevel.NextLevelId == 0; }
        }

        /// <summary>
        /// Marks only the first quest of the type that is not yet completed and dispatches
        /// QuestCompleted with it. With two quests of one type, the first call completes one, the
        /// second call completes the other and a third call does nothing.
        /// </summary>
        public void SetQuestCompleted(QuestType type)
        {
            foreach (QuestVo questVo in CurrentLevel.QuestList)
            {
                if (questVo.Type == type && !questVo.IsCompleted)
                {
                    questVo.IsCompleted = true;
                    dispatcher.Dispatch(GamePlayEvent.QuestCompleted, questVo);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing; needs the map built by Load.
        /// </summary>
        public LevelVo GetLevelById(int id)
        {
            return !_missionLevelMap.ContainsKey(id) ? null : _missionLevelMap[id];
        }

        public MissionVo GetById(int id)
        {
            return !_missionMap.ContainsKey(id) ? null : _missionMap[id];
        }

        /// <summary>
        /// Returns the Id of the mission's first level whose NextLevelId is 0, or 0 if there is
        /// none; an unknown mission id throws.
        /// </summary>
        public int LastLevelIdByMissionId(int id)
        {
            MissionVo missionVo = _missionMap[id];
            foreach (LevelVo level in missionVo.Levels)
            {
                if (level.NextLevelId == 0)
                {
                    return level.Id;
                }
            }
            return 0;
        }


        /// <summary>
        /// Same null and after-Reset behavior as LevelCount.
        /// </summary>
        public int MissionCount
        {
            get { return _list.Count; }
        }
    }
}
