/*
 * Keeps an integer counter per StatType in the player's Stats.Map, keyed by the enum member's
 * name, so renaming a member separates it from its stored counts.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Project.Model.Statistic
{
    public class StatisticModel : IStatisticModel
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        /// <summary>
        /// Adds value to the counter, creating it at value if missing; recording 3 and then 2 gives
        /// 5.
        /// </summary>
        public void RecordStat(StatType type, int value)
        {
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
            {
                playerModel.Stats.Map[type.ToString()] += value;
            }
            else
            {
                playerModel.Stats.Map.Add(type.ToString(), value);
            }
        }

        /// <summary>
        /// Overwrites the counter, creating it if missing.
        /// </summary>
        public void SetStat(StatType type, int value)
        {
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
            {
                playerModel.Stats.Map[type.ToString()] = value;
            }
            else
            {
                playerModel.Stats.Map.Add(type.ToString(), value);
            }
        }

        /// <summary>
        /// Adds 1, so a counter that is missing starts at 1.
        /// </summary>
        public void RecordStat(StatType type)
        {
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
            {
                playerModel.Stats.Map[type.ToString()]++;
            }
            else
            {
                playerModel.Stats.Map.Add(type.ToString(), 1);
            }
        }

        /// <summary>
        /// Returns 0 for a stat that was never recorded.
        /// </summary>
        public int GetStat(StatType type)
        {
            if (playerModel.Stats.Map.ContainsKey(type.ToString()))
            {
                return playerModel.Stats.Map[type.ToString()];
            }

            return 0;
        }
    }
}
