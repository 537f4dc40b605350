/*
 * Places trooper objects into the lobby's slot children. Init clears the record of taken slots,
 * SetSlot puts each object in a random free slot, and SetAnimation resets the object's transform
 * and applies the slot's pose and item. ShowTroopers repeats that set-up for each filled slot when
 * the slots are shown again.
 */
using System.Collections.Generic;
using Assets.Tests.Lobby.Scripts;
using DG.Tweening;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Project.View.Lobby
{
    public class Lobby : EventView
    {
        public GameObject TrooperTemplate;
        public Transform Slots;

        public Camera Camera;

        /// <summary>
        /// Child indexes of Slots already handed out since Init; SetSlot needs Init to have run
        /// first.
        /// </summary>
        private List<int> _filledSlots;

        public void Init()
        {
            _filledSlots = new List<int>();
        }

        public void SetSlot(GameObject go)
        {
            var random = 0;
            // Draws until it hits an index that is not yet taken, so each call needs a free slot
            // left.
            do
            {
                random = Random.Range(0, Slots.childCount);
            }
            while (_filledSlots.Contains(random));

            _filledSlots.Add(random);

            var slot = Slots.GetChild(random);
            // A slot holds one object, so any earlier occupant is destroyed.
            if (slot.childCount > 0)
            {
                Destroy(slot.GetChild(0).gameObject);
            }

            go.transform.SetParent(slot);

            SetAnimation(go, slot);
        }

        private static void SetAnimation(GameObject go, Transform slot)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            var animator = go.GetComponentInChildren<Animator>();
            var lobbySlot = slot.GetComponent<LobbySlot>();
            if (animator != null)
            {
                animator.SetInteger("state", (int)lobbySlot.loc);
            }

            // One below the slot item's hash code picks the item: a hash of 3 gives item 2, and
            // anything below 1 sets no item.
            var state = slot.GetComponent<LobbySlot>().SlotItem.GetHashCode() - 1;
            if (state >= 0)
            {
                var trooperView = go.GetComponent<LobbyTrooperView>();
                if (trooperView != null)
                {
                    trooperView.SetSlotItem(state);
                }
            }
        }


        public void ShowTroopers()
        {
            Slots.gameObject.SetActive(true);
            foreach (Transform t in Slots)
            {
                if (t.childCount <= 0) continue;


                SetAnimation(t.GetChild(0).gameObject, t);
            }
        }


        public void HideTroopers()
        {
            Slots.gameObject.SetActive(false);
        }

    }

}
