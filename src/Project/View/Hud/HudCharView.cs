/*
 * Shows one assigned trooper in the HUD. Setting Vo puts in the avatar thumbnail and the
 * skill-type icon. UpdateHealth turns the trooper's normalized health into a fill amount and an
 * alive or down look. When the trooper is down, the avatar is grayed, the select toggle is hidden
 * and the revive button is shown unless ReviveUsed is set. Toggling on shows the name layer and
 * dispatches CharSelected, and the revive button dispatches Revive. Vo must be set before
 * UpdateHealth is called, because UpdateHealth reads _vo.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudCharView : EventView
    {

        public List<Sprite> TypeImages;
        public Material GrayscaleMaterial;
        
        private AssignedTrooperVo _vo;

        public AssignedTrooperVo Vo
        {
            get { return _vo; }
            set
            {
                _vo = value;
                Avatar.sprite = _vo.PlayerTrooper.Trooper.Asset.Thumbnail;
                // TypeImages is indexed by the integer value of SkillType, so its order must
                // follow that enum, and it needs an entry for each value that is used.
                Type.sprite = TypeImages[(int) _vo.PlayerTrooper.Trooper.SkillType];
            }
        }

        public TMPro.TextMeshProUGUI NameLabel;

        public GameObject NameLayer;

        public Image Avatar;

        public GameObject ReviveButton;
        
        public Image Type;
        
        public Image FullBg;

        public Toggle OwnToggle;
        
        public bool ReviveUsed;

        public void UpdateHealth()
        {
            // Health within 0.01 of zero counts as down: the avatar gets the gray look and the
            // fill bar is emptied.
            if (Math.Abs(_vo.NormalizedHealth) < 0.01f)
            {
                ChangeState(false);
                FullBg.fillAmount = 0f;
            }
            else
            {
                ChangeState(true);
                // The fill shows half of normalized health. Full health (1 gives 0.5) is drawn as
                // 0.52; at or below 0.1 (health 0.2 or less) the fill tracks health as well.
                if(Math.Abs(_vo.NormalizedHealth/2 - 0.5f) < 0.01f)
                    FullBg.fillAmount = 0.52f;
                else if (_vo.NormalizedHealth/2 <= 0.1f)
                    FullBg.fillAmount = _vo.NormalizedHealth/2f;
                else
                    FullBg.fillAmount = _vo.NormalizedHealth/2f;
            }
        }

        private void ChangeState(bool show)
        {
            // The avatar stays active in both states; only its material changes, with null meaning
            // the default look.
            Avatar.gameObject.SetActive(true);
            Avatar.material = show ? null : GrayscaleMaterial;
            OwnToggle.gameObject.SetActive(show);
            ReviveButton.gameObject.SetActive(!show);
            // ReviveUsed overrides the show flag, so once it is set the revive button stays hidden
            // even while the trooper is down.
            if (ReviveUsed)
            {
                ReviveButton.gameObject.SetActive(false);
            }
        }

        public void OnToggleChanged()
        {
            // Toggling off only hides the name layer and sends no event; only selection is
            // reported.
            if(OwnToggle.isOn)
            {
                NameLayer.SetActive(true);
                dispatcher.Dispatch(HudCharEvent.CharSelected);
            }else if (NameLayer.activeInHierarchy)
            {
                NameLayer.SetActive(false);
            }
        }

        public void OnRevive()
        {
            dispatcher.Dispatch(HudCharEvent.Revive);
        }
    }
}
