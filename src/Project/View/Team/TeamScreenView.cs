/*
 * Drives the team screen's UI: cost label, speech bubble, a hover panel of buttons and screen
 * elements, all shown and hidden by scale tweens. OnEnter hides everything, then after 0.3 s opens
 * the bubble, staggers the elements in and enables Escape as a back key. Buttons dispatch events
 * on the view's dispatcher for the mediator.
 */
using System.Collections;
using Assets.Scripts.Project.Model.View;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamScreenView : ModelView
    {
        public TextMeshProUGUI TotalCostLabel;
        public SpeechBubble Bubble;
        public RectTransform Hover;
        public GameObject[] ScreenElements;

        public bool EscapeIsActive;

        public int TotalCost
        {
            set { TotalCostLabel.text = model.GetText("MissionCost", value); }
        }

        public void OnStartGameClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.StartMission);
        }

        public void OnBackClick()
        {
            // Hides the screen with tweens and sends the lobby camera back to the map.
            Hide(1);
            model.LobbyCamera.GoToMap();
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && EscapeIsActive)
            {
                OnBackClick();
            }
        }

        public void OnEnter(float delay = 1)
        {
            Hide(delay);
            CloseHover(0);
            StartCoroutine(Opening(.3F));
        }

        private IEnumerator Opening(float w8)
        {
            yield return new WaitForSeconds(w8);
            Bubble.Open();
            for (var i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].transform.DOKill();
                // Elements start 0.15 s apart: with three elements the tweens begin at 0, 0.15 and
                // 0.3 s, and each grows for 0.7 s.
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7F).SetEase(Ease.OutBack).SetDelay(i * 0.15F);
            }

            EscapeIsActive = true;
        }

        public void Hide(float time = 1)
        {
            // A time under 0.1 s, such as the 0 passed by OnEnter(0), sets every scale to zero at
            // once; any other value uses the fixed 0.3 s tweens below.
            if (Mathf.Abs(time) < 0.1F)
            {
                Bubble.transform.localScale = Vector3.zero;
                for (var i = 0; i < ScreenElements.Length; i++)
                {
                    ScreenElements[i].transform.localScale = Vector3.zero;
                }

                foreach (Transform t in Hover)
                {
                    t.localScale = Vector3.zero;
                }
                return;
            }

            Bubble.Close();
            CloseHover();
            for (var i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].transform.DOKill();
                ScreenElements[i].transform.DOScale(Vector3.zero, 0.3F).SetEase(Ease.InBack);
            }
        }

        public void OnInfoClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.Info);
        }

        public void OnEjectClick()
        {
            dispatcher.Dispatch(TeamScreenEvent.Disband);
        }

        public void CloseHover(float time = 1)
        {
            for (var i = 0; i < Hover.childCount; i++)
            {
                ToggleButton(i, false);
            }
        }

        public void OpenHover(Vector3 pos, bool hideButtons, bool showChangeButton, float time = 1)
        {
            // Maps a screen position into the panel's space: x is shifted so the screen centre is
            // 0, then both axes are scaled to a 1080-high reference. On a 1920×1080 screen, (1200,
            // 500) becomes (240, 500).
            pos.x -= Screen.width * 0.5F;
            pos /= Screen.height / 1080F;
            Hover.localPosition = pos;
            ToggleButton(0, !hideButtons);
            ToggleButton(2, !hideButtons);
            ToggleButton(1, showChangeButton);
        }

        /// <summary>
        /// Showing reactivates the child and scales it in after index × 0.15 s; hiding scales it to
        /// zero and deactivates it when that tween completes. DOKill runs first, so a hide cut
        /// short by a show never deactivates the child.
        /// </summary>
        private void ToggleButton(int index, bool show)
        {
            Hover.GetChild(index).DOKill();
            if (show)
            {
                Hover.GetChild(index).gameObject.SetActive(true);
                Hover.GetChild(index).DOScale(Vector3.one, 0.7F).SetEase(Ease.OutBack).SetDelay(index * 0.15F);
            }
            else
            {
                Hover.GetChild(index).transform.DOKill();
                Hover.GetChild(index).transform.DOScale(Vector3.zero, 0.3F).SetEase(Ease.InBack).OnComplete(() => { OnButtonHideComplete(index); });
            }
        }

        private void OnButtonHideComplete(int index)
        {
            Hover.GetChild(index).gameObject.SetActive(false);
        }

        public void ShowHoverButtons()
        {
            ToggleButton(0, true);
            ToggleButton(2, true);
        }
    }
}
