/*
 * Holds the HUD widgets and their animations: the scale-in and scale-out of ScreenElements, the
 * cinematic bars, the grenade count, the countdown clock and the tutorial hand. Update counts
 * Second down while TimerActive and fires TimeOut once the time drops below one second. Button
 * clicks, Escape and the application focus and pause callbacks are sent as view events, and the
 * mediator turns them into game events.
 */
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Model.Mission;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudScreenView : CoreView
    {
        public GameObject SlotBomb;
        public GameObject []ScreenElements;
        
        public Image Hand;
        
        public Button PauseButton;
        public Button SkipButton;
        public TextMeshProUGUI SlotBombText;

        public TextMeshProUGUI Clock;
        
        public QuestListItem QuestListItem;
        public Transform CharsParent;
        
        public RectTransform CinamaticTop;
        public RectTransform CinamaticBot;
        public bool TimerActive;
        public float Second;
        public float MessageTime = 9f;

        protected override void Start()
        {
            base.Start();
            // The clock's parent is hidden until a timer starts (or one runs on after a pause).
            Clock.transform.parent.gameObject.SetActive(TimerActive);
            HideElements(0f);
        }

        public void OnPauseClick()
        {
            DispatchDelayed(HudScreenEvent.Pause);
        }
        
        public void OnSkipClick()
        {
            DispatchDelayed(HudScreenEvent.Skip);
            SkipButton.gameObject.SetActive(false);
            QuitCinematicAnim();
        }

        public void OnMapClick()
        {
            DispatchDelayed(HudScreenEvent.Map);
        }

        public void ShowElements()
        {
            for (int i = 0; i < ScreenElements.Length; i++)
            {
                ScreenElements[i].SetActive(true);
                ScreenElements[i].transform.DOKill();
                // Each element scales in over 0.7s, started 0.15s later per index, so the third
                // element starts at 0.3s. SetUpdate(true) lets it run while timeScale is zero.
                ScreenElements[i].transform.DOScale(Vector3.one, 0.7f).SetDelay(i*0.15f).SetEase(Ease.OutBack).SetUpdate(true);
            }
            SkipButton.gameObject.SetActive(false);

        }

        public void HideElements(float time)
        {
            foreach (GameObject child in ScreenElements)
            {
                child.SetActive(true);
                child.transform.DOKill();
                // Elements are made active first so the shrink is visible. The shrink lasts
                // time*0.3 (HideElements(1) takes 0.3s), and CloseIt deactivates each element when
                // it ends.
                child.transform.DOScale(Vector3.zero, time * 0.3f).SetEase(Ease.InBack).OnComplete(() => CloseIt(child));
            }
        }

        public void CloseIt(GameObject obj)
        {
            obj.SetActive(false);
        }
        
        [UsedImplicitly]
        private void Update()
        {
            // for pc platformların testi icin yazilmis kod
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DispatchDelayed(HudScreenEvent.Pause);
            }

            if(TimerActive)
            {
                Second -= Time.deltaTime;
                // TimeOut is sent once and the timer stops. The clock is still written that frame,
                // so 0.8 seconds shows 00:00.
                if (Second < 1f)
                {
                    dispatcher.Dispatch(HudScreenEvent.TimeOut);
                    TimerActive = false;
                }
                Clock.text =SecondsToMmSs(Second) + "";
            }
        }
        
        public void UpdateBombSlot(int count)
        {
            SlotBombText.text = count.ToString();
        }

        public void QuitCinematicAnim()
        {
            CinamaticTop.gameObject.SetActive(true);
            // The bars slide out to ±150 to leave and to 0 to enter, each over one second.
            CinamaticTop.DOAnchorPosY(150,1f).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(-150,1f).SetEase(Ease.InOutQuad);
        }
        public void EnterCinematicAnim()
        {
            CinamaticTop.gameObject.SetActive(true);
            CinamaticTop.DOAnchorPosY(0,1f).SetEase(Ease.InOutQuad);
            CinamaticBot.gameObject.SetActive(true);
            CinamaticBot.DOAnchorPosY(0,1f).SetEase(Ease.InOutQuad);
        }

        public void HandAnim()
        {
            Hand.gameObject.SetActive(true);
            
            // After a 7s delay the hand moves to (-700,300) over 2s, three times, then hides.
            Hand.rectTransform.DOAnchorPos(new Vector2(-700,300), 2).SetLoops(3).SetEase(Ease.InOutQuad)
                .OnComplete(() =>
                {
                    Hand.gameObject.SetActive(false);
                }).SetDelay(7);
        }

        private string SecondsToMmSs(float seconds)
        {
            // 125.5 gives 02:05. Minutes wrap at 60, so 3700 shows 01:40.
            return string.Format("{0:00}:{1:00}", Mathf.Floor(seconds / 60 % 60), Mathf.Floor(seconds % 60));
        }
        
        [UsedImplicitly]
        private void OnApplicationFocus()
        {
            DispatchDelayed(HudScreenEvent.Pause);
        }

        [UsedImplicitly]
        private void OnApplicationPause()
        {
            DispatchDelayed(HudScreenEvent.Pause);
        }

    }
}
