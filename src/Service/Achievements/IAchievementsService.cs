/*
 * Achievement service contract in which Unlock, Reveal and Increment each take a string
 * achievement id, beside Load, ShowList and a read-only List of AcvievementVo.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Service.Achievements
{
    public interface IAchievementsService
    {
        void Load();
        void ShowList();
        void Unlock(string achievementId);
        void Reveal(string achievementId);
        void Increment(string achievementId);
        List<AcvievementVo> List { get; }
    }
}
