/*
 * Result contract: Add takes a LevelVo with an int score, GetById returns a ResultVo, and
 * CurrentLevel is read-only.
 */
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Result
{
    public interface IResultModel
    {
        void Add(LevelVo vo, int score);
        ResultVo GetById(int id);
        void Reset();
        void Load();
        LevelVo CurrentLevel { get; }
    }
}
