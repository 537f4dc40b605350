/*
 * Trooper values numbered 0 to 16; TeamCreated (0) and CreateTeam (10) are distinct members, as
 * are ChangeTrooper and ChangeTrooperVo.
 */
namespace Assets.Scripts.Project.Events
{
    public enum TrooperEvent
    {
        TeamCreated,
        ThrowGrenade,
        Move,
        Fire,
        ThrowBazooka,
        ThrowMissile,
        NewTrooperAdded,
        Killed,
        EnemyBorn,
        EnemyDied,
        CreateTeam,
        CivilDied,
        ChangeTrooper,
        DisbandTrooper,
        Damaged,
        Stop,
        ChangeTrooperVo
    }
}
