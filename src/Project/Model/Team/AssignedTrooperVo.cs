/*
 * Team slot that links a spawned trooper object to its player trooper, its health fraction and its
 * death flag.
 */
using System;
using Assets.Scripts.Project.Entity.Trooper;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Team
{
    [Serializable]
    public class AssignedTrooperVo
    {
        public GameObject TrooperObject;
        public bool IsDead;
        public float NormalizedHealth;
        [NonSerialized]
        public PlayerTrooperVo PlayerTrooper;

        /// <summary>
        /// TrooperObject must carry a Trooper component; IsDead is cleared only after that
        /// component's Revive returns.
        /// </summary>
        public void Revive()
        {
            TrooperObject.GetComponent<Project.Entity.Trooper.Trooper>().Revive();
            IsDead = false;
        }
    }
}
