/*
 * Team contract with two lists: List holds PlayerTrooperVo entries, and AssignedList holds
 * AssignedTrooperVo entries. Assign, UnAssign and GetAssignedByKey use string keys. Add takes a
 * TrooperVo. Captain is a read-only GameObject, and Selected is a settable PlayerTrooperVo.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Project.Model.Trooper;

namespace Assets.Scripts.Project.Model.Team
{
    public interface ITeamModel {
        void Add(TrooperVo trooperVo);
        PlayerTrooperVo GetByKey(string key);
        PlayerTrooperVo Selected { get; set; }
        void Assign(string key);
        void Disband();
        GameObject Captain { get; }
        bool IsAllDead { get; }
        List<PlayerTrooperVo> List { get; }
        List<AssignedTrooperVo> AssignedList { get; }
        void Load();
        void UnAssign(string key);
        bool HasUnassigned();
        AssignedTrooperVo GetAssignedByKey (string key);
        void Reset ();
    }
}
