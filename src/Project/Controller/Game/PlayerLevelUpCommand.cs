using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    /// <summary>
    /// Adds each trooper that unlocks at the player's new level, then announces the level and XP
    /// change.
    /// </summary>
    public class PlayerLevelUpCommand : EventCommand {
        [Inject]
        public IPlayerModel playerModel { get; set; }
        [Inject]
        public ITrooperModel trooperModel { get; set; }
        [Inject]
        public ITeamModel teamModel { get; set; }

        public override void Execute()
        {
            foreach (TrooperVo vo in trooperModel.List)
            {
                // PlayerModel.LevelUp raises the level before this runs. For example, reaching
                // level 5 adds the troopers with UnlockLevel 5.
                if (vo.UnlockLevel == playerModel.Player.Level)
                {
                    teamModel.Add(vo);
                } 
            }

            dispatcher.Dispatch(PlayerEvent.LevelUp);
            dispatcher.Dispatch(PlayerEvent.XpChanged);
        }
    }
}
