/*
 * Trooper data contract: TrooperVo lookup by key, plus suit data keyed by SuitStyle, EnemyType and
 * CivilType, each returning its own Vo type.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Trooper
{
    public interface ITrooperModel
    {
        void Load();
        void Load(TrooperGroupVo vo);
        List<TrooperVo> List { get; }
        TrooperVo GetByKey(string key);
        TrooperSuitVo GetSuitData(SuitStyle type);
        EnemySuitVo GetEnemyData(EnemyType type);
        CivilSuitVo GetCivilData(CivilType type);
        void Reset();
    }
}
