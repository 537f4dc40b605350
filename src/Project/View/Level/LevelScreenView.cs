/*
 * Shows the mission map: level buttons placed in Container slots, an intro flag for the first
 * mission, extra screen elements and a coming-soon page, each scaled in and out with tweens.
 * OnUpdateMap blocks input, shrinks the old markers and starts Opening, which after 0.3 seconds
 * fills and shows the slots for the new mission in a staggered sequence. Swipes, the Escape key
 * and button handlers raise Next, Previous and Abort on the view dispatcher for the mediator. The
 * blocked and EscapeIsActive flags gate that input.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using TMPro;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Project.View.Level
{
    public class LevelScreenView : ModelView
    {

        public Transform Container;



        public Transform introFlag;
        public GameObject File;

        public GameObject ComingSoonText;
        public GameObject[] ScreenElements;
        public bool EscapeIsActive;

        /// <summary>
        /// True from the start of OnUpdateMap until Opening's wait ends; the mediator drops
        /// Previous and Next while it is set.
        /// </summary>
        public bool blocked;

        protected override void Start()
        {
            // With time 0 every hide tween has zero length, so the markers, flag, page and
            // elements start hidden until a map is shown.
            HideAll(0);
            base.Start();
        }

        public void OnAbortClick()
        {
            dispatcher.Dispatch(LevelScreenEvent.EffectSound, "button");
            dispatcher.Dispatch(LevelScreenEvent.Abort);
        }

        [UsedImplicitly]
        private void Update()
        {
            // Escape only aborts once EscapeIsActive is set, which CloseIt does whenever a hidden
            // object finishes closing.
            if (Input.GetKeyDown(KeyCode.Escape) && EscapeIsActive)
            {
                OnAbortClick();
            }

            // A touch (or the mouse) that ends a tenth of the screen's width from where it began
            // is a swipe, which OnSwipe turns into a page change.
            foreach (var touch in InputHelper.GetTouches())
            {
                if (touch.phase == TouchPhase.Began)
                {
                    _swipeStart = touch.position;
                }
                else if (touch.phase == TouchPhase.Ended && Mathf.Abs(touch.position.x - _swipeStart.x) > Screen.width * 0.1f)
                {
                    OnSwipe(new SwipeAction { direction = touch.position.x < _swipeStart.x ? SwipeDirection.Left : SwipeDirection.Right });
                }
            }
        }

        private Vector2 _swipeStart;

        public void OnUpdateMap(MissionVo selectedMission, int totalMissionCount)
        {
            blocked = true;
            HideAll(1f, true);

            var fileText = model.GetText("MapFileTitle", null);
            // Placeholder 0 gets a line break, 1 the mission's MetaIndex and 2 one more than the
            // mission count, so the coming-soon page is counted. For example, MetaIndex 2 with 5
            // missions gives 2 and 6.
            fileText = string.Format(fileText, "\n", selectedMission.MetaIndex, totalMissionCount + 1);
            File.GetComponentInChildren<TextMeshProUGUI>().text = fileText;

            // The 0.3 second wait matches the 0.3 second hide tweens started above with time 1, so
            // the new markers appear after the old ones close.
            StartCoroutine(Opening(selectedMission, 0.3f));

        }

        public void ComingSoon(int totalMissionCount)
        {
            foreach (Transform child in Container)
            {
                child.DOKill();
                child.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(child.gameObject);
                });
            }
            introFlag.DOKill();
            introFlag.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(introFlag.gameObject);
            });

            var fileText = model.GetText("MapFileTitle", null);
            // Here both numbers are the extra page's own: with 5 missions the title reads 6 and 6.
            fileText = string.Format(fileText, "\n", (totalMissionCount + 1), totalMissionCount + 1);
            File.GetComponentInChildren<TextMeshProUGUI>().text = fileText;

            ComingSoonText.transform.DOKill();
            ComingSoonText.SetActive(true);
            // Set once the page is active: an inactive object's children give no component.
            ComingSoonText.GetComponentInChildren<TextMeshProUGUI>().text = model.GetText("ComingSoon", null);
            ComingSoonText.transform.DOScale(Vector3.one * 1f, 0.7f).SetDelay(0.3f).SetEase(Ease.OutBack);


        }

        private IEnumerator Opening(MissionVo selectedMission, float w8)
        {
            // Clears any button selection left over from the previous map.
            LevelButtonMediator.SelectedButton = null;
            yield return new WaitForSeconds(w8);
            blocked = false;

            if (selectedMission.MetaIndex == 1)
            {
                introFlag.DOKill();
                introFlag.gameObject.SetActive(true);
                introFlag.DOScale(Vector3.one * 1.3f, 0.7f).SetEase(Ease.OutBack);
            }

            for (var i = 0; i < selectedMission.Levels.Count; i++)
            {
                // SlotIndex picks the Container child for each level, so it must be below
                // Container.childCount. Slots that no level uses stay hidden from HideAll.
                var transform = Container.GetChild(selectedMission.Levels[i].SlotIndex);
                LevelButtonView levelView = transform.GetComponent<LevelButtonView>();
                levelView.Id = selectedMission.Levels[i].Id;
                transform.gameObject.SetActive(true);
                // Killing the running hide tween keeps its OnComplete from calling CloseIt and
                // switching the just-shown button off again.
                transform.DOKill();
                // Buttons appear 0.15 seconds apart: with three levels they start at 0, 0.15 and
                // 0.3 seconds.
                transform.DOScale(Vector3.one * 1.3f, 0.7f).SetDelay(i * 0.15f).SetEase(Ease.OutBack);
            }

            for (var i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].SetActive(true);
                ScreenElements[i].transform.DOKill();
                // Screen elements continue the same stagger after the levels; with three levels
                // the first one starts at 0.45 seconds.
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f).SetDelay((i + selectedMission.Levels.Count) * 0.15f).SetEase(Ease.OutBack);
            }

            blocked = false;
        }

        /// <summary>
        /// Shrinks the intro flag, every Container child and the coming-soon page over time × 0.3
        /// seconds, then deactivates each one through CloseIt. When onlyMarkers is false, the
        /// ScreenElements are hidden the same way.
        /// </summary>
        public void HideAll(float time, bool onlyMarkers = false)
        {

            introFlag.DOKill();
            introFlag.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(introFlag.gameObject);
            });


            foreach (Transform child in Container)
            {
                child.DOKill();
                child.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(child.gameObject);
                });
            }

            ComingSoonText.transform.DOKill();
            ComingSoonText.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                CloseIt(ComingSoonText);
            });
            if (onlyMarkers) return;
            foreach (var elmnt in ScreenElements)

            {
                elmnt.transform.DOKill();
                elmnt.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    CloseIt(elmnt);
                });
            }
        }

        public void CloseIt(GameObject obj)
        {
            obj.SetActive(false);
            EscapeIsActive = true;
        }

        private void OnSwipe(SwipeAction swipeAction)
        {
            // A swipe to the left shows the next mission and a swipe to the right the previous
            // one. ChangeMission below moves forward the same way.
            if (swipeAction.direction == SwipeDirection.Left)
            {
                dispatcher.Dispatch(LevelScreenEvent.Next);
            }
            else if (swipeAction.direction == SwipeDirection.Right)
            {
                dispatcher.Dispatch(LevelScreenEvent.Previous);
            }
        }

        public void ChangeMission()
        {
            dispatcher.Dispatch(LevelScreenEvent.Next);
        }
    }
}
