/*
 * Indexes the player's level results by level Id on top of the player's own Results list. Add
 * either creates a result and adds it to both, or only overwrites the score of an existing one.
 * Load rebuilds the index from a saved profile and resolves each result's level through the
 * mission model.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Result
{
    public class ResultModel : IResultModel
    {
        [Inject] public IPlayerModel playerModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        /// <summary>
        /// Level Id to result; each entry is the same object that sits in
        /// playerModel.Player.Results.
        /// </summary>
        Dictionary<int, ResultVo> _map;
        /// <summary>
        /// Level of the most recently created result; Add on a level that already has a result
        /// leaves it unchanged.
        /// </summary>
        public LevelVo CurrentLevel { get => _currentLevel; }
        private LevelVo _currentLevel;

        [PostConstruct]
        public void OnPostConstruct()
        {
            _map = new Dictionary<int, ResultVo>();
        }

        /// <summary>
        /// For a known level only Score changes, so Add(level, 0) resets a stored score to 0.
        /// </summary>
        public void Add(LevelVo levelVo, int score)
        {
            if (GetById(levelVo.Id) != null)
            {
                this.GetById(levelVo.Id).Score = score;
                return;
            }
            ResultVo resultVo = new ResultVo()
            {
                LevelId = levelVo.Id,
                Level = levelVo,
                Score = score,
            };
            playerModel.Player.Results.Add(resultVo);
            _map.Add(resultVo.LevelId, resultVo);
            _currentLevel = levelVo;
        }

        public ResultVo GetById(int id)
        {
            return !this._map.ContainsKey(id) ? null : this._map[id];
        }

        /// <summary>
        /// Clears only the index; the player's Results list is kept.
        /// </summary>
        public void Reset()
        {
            _map.Clear();
        }
        /// <summary>
        /// Every result gets its Level resolved, which is null for an unknown id; when two results
        /// share a level id, the first one stays indexed.
        /// </summary>
        public void Load()
        {
            foreach (var item in playerModel.Player.Results)
            {
                LevelVo level = missionModel.GetLevelById(item.LevelId);
                item.Level = level;
                if(!_map.ContainsKey(item.LevelId))
                {
                    this._map.Add(item.LevelId, item);
                }
            }
        }
    }
}
