/*
 * Serializable wrapper holding an array of PlayerTrooperVo under the field groupList.
 */
using System;
using Assets.Scripts.Project.Model.Team;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class PlayerTrooperListVo
    {
        public PlayerTrooperVo[] groupList;
    }
}
