/*
 * Statistic contract keyed by StatType; RecordStat has an overload with no value, beside SetStat
 * and GetStat.
 */
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Statistic
{
    public interface IStatisticModel
    {
        void RecordStat(StatType type, int value);
        void SetStat(StatType type, int value);
        void RecordStat(StatType type);
        int GetStat(StatType type);
    }
}
