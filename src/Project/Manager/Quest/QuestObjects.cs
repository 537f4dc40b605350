/*
 * Inspector-set scene references for one quest: a target transform, a focus camera, a meta key and
 * dialogs. Entries are matched to quests by Order.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Level;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    [Serializable]
    public class QuestObjects
    {
        public Transform Target;
        public FocusCamera Camera;
        public string MetaKey;
        public List<QuestDialog> Dialogs;
    }
}
