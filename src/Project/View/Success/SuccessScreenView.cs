/*
 * Plays the success screen's timed reveal with DOTween and shows the earned rewards. Come
 * schedules each step from a running offset: wings at 0.5 s, score count-up and stars at 1.3 s,
 * then rewards, a looping hover for the wings, and finally the confirm button. Every tween uses
 * SetUpdate(true), so it runs on unscaled time while the mediator holds the time scale at 0.
 * Confirm comes from the button or the Escape key through DispatchDelayed.
 */
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using TMPro;

namespace Assets.Scripts.Project.View.Success
{
    public class SuccessScreenView : CoreView
    {
        public RectTransform ScoreWings;
        public RectTransform Shadow;
        public RectTransform Rewards;
        public RectTransform Confirm;
        public TextMeshProUGUI ScoreLabel;
        public TextMeshProUGUI CoinLabel;
        public TextMeshProUGUI MedalLabel;
        public TextMeshProUGUI BulletLabel;
        public RectTransform[] Stars;
        /// <summary>
        /// Set by the mediator, and it must not exceed Stars.Length or OpenStars throws
        /// IndexOutOfRangeException.
        /// </summary>
        [HideInInspector] public int StarCount;
        public int Score;

        [UsedImplicitly]
        private void Update()
        {
            // The Escape key is not gated on the reveal, so it can confirm before the confirm
            // button appears.
            if (Input.GetKeyDown(KeyCode.Escape))
                DispatchDelayed(SuccessScreenEvent.Confirm);
        }

        public void OnConfirmClick()
        {
            DispatchDelayed(SuccessScreenEvent.Confirm);
        }

        /// <summary>
        /// Any type other than Bullet, Coin included, writes the coin label.
        /// </summary>
        public void SetCurrencyText(CurrencyType currencyType, int value)
        {
            if (currencyType == CurrencyType.Bullet)
                Bullet = value;
            else
                Coin = value;
        }

        public int Coin
        {
            set{
                CoinLabel.text = value.ToString();
            }
        }

        public int Medal
        {
            set
            {
                MedalLabel.text = value.ToString();
            }
        }

        public int Bullet
        {
            set
            {
                BulletLabel.text = value.ToString();
            }
        }


        public void Come()
        {
            HideRewards();
            SetWings(0.5f);
            PlayMusic();
            OpenStars(1.3f);
            // Each later step waits for the stars. With StarCount 3, stars start at 2.5, 3.2 and
            // 3.9 s and the last ends at 4.6 s. Rewards begin at 4.6 s, the hover at 5.1 s and the
            // confirm button at 6.6 s.
            OpenRewards(1.3f + StarCount * 0.7f + 0.7f + 0.5f);
            FlyWings(1.3f + StarCount * 0.7f + 0.7f + 0.5f + 0.5f);
            SetConfirmEnable(1.3f + StarCount * 0.7f + 0.7f + 0.5f + 0.5f + 1.5f);
        }


        private void HideRewards()
        {
            // Rewards are hidden at zero scale so that OpenRewards can grow them to 1.
            foreach (Transform r in Rewards)
                r.localScale = Vector3.zero;
        }

        private void SetWings(float time)
        {
            ScoreWings.transform.localScale = Vector3.zero;
            // Wings and shadow pop in from zero scale while the wings move to anchor y -110 over
            // the same 0.8 s.
            ScoreWings.DOScale(1f, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
            ScoreWings.DOAnchorPosY(-110, 0.8f).SetDelay(time).SetUpdate(true);
            Shadow.transform.localScale = Vector3.zero;
            Shadow.DOScale(1f, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }

        private void PlayMusic()
        {
            DispatchDelayed(SuccessScreenEvent.PlayMusic);
        }

        private void OpenStars(float time)
        {
            var counter = 0;
            // Counts an int from 0 up to Score over StarCount*0.7+0.5 s, which is 2.6 s for 3
            // stars. Each tween update writes the current value to the label.
            DOTween.To(() => counter, x => counter = x, Score, StarCount*0.7f + 0.5f)
                .OnUpdate(() => { ScoreLabel.text = counter.ToString(); })
                .SetDelay(time).SetUpdate(true).SetEase(Ease.InOutExpo).SetAutoKill();
            for (var i = 0; i < StarCount; i++)
            {
                var go = Stars[i].gameObject;
                // Stars start at five times size and shrink to 1. Each star is activated only when
                // its tween starts, one per 0.7 s. Stars past StarCount are left untouched.
                Stars[i].transform.localScale = Vector3.one*5;
                Stars[i].DOScale(1, 0.7f).SetEase(Ease.InBack).SetUpdate(true).SetDelay(time + i*0.7f + 0.7f + 0.5f)
                    .OnStart(() => { go.SetActive(true); });
            }
        }

        private void OpenRewards(float time)
        {
            for (var i = 0; i < Rewards.transform.childCount; i++)
            {
                // Rewards grow one after another, 0.2 s apart.
                Rewards.GetChild(i).DOScale(1, 0.7f).SetEase(Ease.InBack).SetUpdate(true).SetDelay(time + i*0.2f);
            }
        }

        private void FlyWings(float time)
        {
            // The wings rise to y 5 over 1.5 s. From time+2 they swing endlessly between 5 and
            // -40, because DOTween reads the start value when the delayed tween begins.
            ScoreWings.DOAnchorPosY(5, 1.5f).SetEase(Ease.OutQuad).SetUpdate(true).SetDelay(time);
            ScoreWings.DOAnchorPosY(-40, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetDelay(time + 2).SetLoops(-1, LoopType.Yoyo);
            Shadow.DOScale(0.5f, 1.5f).SetEase(Ease.OutQuad).SetUpdate(true).SetDelay(time);
            // The shadow first shrinks to 0.5, then pulses forever between 0.5 and 0.8 in step
            // with the wings.
            Shadow.DOScale(0.8f, 1.5f).SetEase(Ease.InOutQuad).SetUpdate(true).SetDelay(time + 2).SetLoops(-1, LoopType.Yoyo);
        }

        private void SetConfirmEnable(float time)
        {
            // The confirm button stays at zero scale, and so cannot be clicked, until its delay
            // ends.
            Confirm.transform.localScale = Vector3.zero;
            Confirm.DOScale(1f, 0.8f).SetEase(Ease.OutBack).SetDelay(time).SetUpdate(true);
        }
    }
}
