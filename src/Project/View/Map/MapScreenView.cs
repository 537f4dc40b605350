/*
 * Shows a mission's objectives on the map screen and turns button presses and the Escape key into
 * MapScreenEvent dispatches for whatever listens on the view's dispatcher. FillObjectives puts
 * each quest into the child row of ObjectiveListParent that matches its Order. Each row gets a
 * checkbox sprite and a localized label, which model.GetText looks up from a fixed
 * QuestType-to-key table. The GrenadePrice setter only writes the price label.
 */
using System;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Service.Tracking;
using JetBrains.Annotations;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Map
{
    public class MapScreenView : Model.View.ModelView
    {
        public GameObject ObjectiveListParent;
        public GameObject Grenade;
        public TextMeshProUGUI GrenadeCount;
        public TextMeshProUGUI GrenadePriceLabel;
        public RawImage MapImage;

        public int GrenadePrice
        {
            // The price is followed by an inline TextMeshPro sprite tag, so a value of 50 shows as
            // "50<sprite name=coin_white>".
            set { GrenadePriceLabel.text = value + "<sprite name=coin_white>"; }
        }

        public void FillObjectives(QuestVo[] quests)
        {
            // The outer loop walks order values 1 to Length and the inner loop scans every quest,
            // so rows come out sorted by Order whatever the array order. A quest whose Order is
            // outside 1..Length is never shown. Two quests with the same Order write the same row,
            // and the later one wins.
            for (var i = 1; i <= quests.Length; i++)
                foreach (var quest in quests)
                    if (quest.Order == i)
                    {
                        var x = model.GetText(GetQuestMetaKey(quest.Type));
                        // Row i-1 must exist under ObjectiveListParent or GetChild throws, and
                        // each row needs text components at child 0 (checkbox) and child 1
                        // (label).
                        var q = ObjectiveListParent.transform.GetChild(i - 1).gameObject;
                        q.SetActive(true);
                        var img = q.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                        // The bool is concatenated through its ToString, so the sprite name
                        // becomes checkbox_True or checkbox_False.
                        img.text = "<sprite name=checkbox_" + quest.IsCompleted + ">";
                        var t = q.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
                        t.text = x;
                    }
        }

        /// <summary>
        /// Several types share a key: Collect, Learning, Survive, ThrowBomb, Shoot and Move all use
        /// GainIntel, and Kill and KillAll both use KillAllEnemys. Any value not listed throws.
        /// </summary>
        private string GetQuestMetaKey(QuestType type)
        {
            switch (type)
            {
                case QuestType.Collect:
                    return "GainIntel";
                case QuestType.Destroy:
                    return "DestroyFuelTanks";
                case QuestType.KillAll:
                    return "KillAllEnemys";
                case QuestType.Kill:
                    return "KillAllEnemys";
                case QuestType.Learning:
                    return "GainIntel";
                case QuestType.GoTo:
                    return "GotoExtractionPoint";
                case QuestType.Rescue:
                    return "HostageRescue";
                case QuestType.Defend:
                    return "DefendTheArea";
                case QuestType.Survive:
                    return "GainIntel";
                case QuestType.ThrowBomb:
                    return "GainIntel";
                case QuestType.Shoot:
                    return "GainIntel";
                case QuestType.Move:
                    return "GainIntel";
                case QuestType.Clear:
                    return "ClearTheRoad";
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }


        public void OnBackClick()
        {
            dispatcher.Dispatch(MapScreenEvent.Back);
        }

        public void OnSettingClick()
        {
            dispatcher.Dispatch(MapScreenEvent.Setting);
        }


        public void OnBuyGrenadeClick()
        {
            dispatcher.Dispatch(MapScreenEvent.BuyGrenade);
        }

        [UsedImplicitly]
        private void Update()
        {
            // GetKeyDown is true only on the frame of the press, so each Escape press sends one
            // Back, the same event as the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
                dispatcher.Dispatch(MapScreenEvent.Back);
        }
    }
}
