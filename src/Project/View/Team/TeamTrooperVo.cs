/*
 * Links a player trooper to the slot view that shows it and the clicked position; Dispose drops
 * both references.
 */
using Assets.Scripts.Project.Model.Team;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperVo
    {
        public PlayerTrooperVo TrooperVo;
        public TeamTrooperView TrooperView;
        public Vector2 ClickedPosition;

        public void Dispose()
        {
            TrooperView = null;
            TrooperVo = null;
        }
    }
}
