/*
 * Holds a level button's visuals; each setter switches the icons that go with it. Setting Id
 * dispatches Update so the mediator refreshes the button, and a click dispatches a sound key and,
 * when unlocked, Click.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{
    public class LevelButtonView : EventView
    {
        public Transform Stars;
        public GameObject LockedIcon;
        public TextMeshProUGUI Label;
        public GameObject SelectedIcon;

        private bool _selected;

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                SelectedIcon.SetActive(_selected);
            }
        }

        private bool _locked;
        public bool Locked { get { return _locked; } set
        {
            _locked = value;
            LockedIcon.SetActive(_locked);
            Label.gameObject.SetActive(!_locked);
            Stars.gameObject.SetActive(!_locked);
        }}

        public int StarCount
        {
            set
            {
                var i = 1;
                // Stars are shown by child order: with three children and a value of 2, the first
                // two show, and a value of 0 hides all of them.
                foreach (Transform star in Stars)
                {
                    star.gameObject.SetActive(i <= value);
                    i++;
                }
            }
        }

        public int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
                // Update is sent on every set, even when the value is the same; it has effect only
                // once the mediator is listening.
                dispatcher.Dispatch(LevelButtonEvent.Update);
            }
        }

        public void OnClick()
        {
            // Locked buttons only play the locked sound and send no Click.
            if (!Locked)
            {
                dispatcher.Dispatch(LevelButtonEvent.EffectSound, "button");
                dispatcher.Dispatch(LevelButtonEvent.Click); 
            }
            else
            {
                dispatcher.Dispatch(LevelButtonEvent.EffectSound, "locked");
            }
        }

        public void PlayIntro()
        {
            dispatcher.Dispatch(LevelButtonEvent.PlayIntro);
        }



    }
}
