/*
 * Intro helicopter view: every physics step it turns the chopper toward LookTo and keeps the smoke
 * under it. GetOff raises the get-off and input events, then flies the chopper away and destroys
 * the view when the move ends. Skip does the same but destroys it at once.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class IntroVehicleView : EventView
    {
        public Transform Chopper;
        public Transform LookTo;
        public Transform Smoke;

        public void GetOff()
        {
            dispatcher.Dispatch(IntroVehicleEvent.GetOff);

            ActivateInput();
            // After 0.5 s, the chopper moves -60 in local x and +50 in y over 5 s while LookTo
            // also rises 50, so its heading keeps changing. Finishing the x tween destroys the
            // view.
            Chopper.DOLocalMoveX(-60f, 5f).SetDelay(0.5f).SetEase(Ease.InQuart).OnComplete(Destroy);
            Chopper.DOLocalMoveY(50, 5f).SetDelay(0.5f).SetEase(Ease.InQuart);
            LookTo.DOLocalMoveY(50, 5f).SetDelay(0.5f).SetEase(Ease.InQuart);

        }

        public void ActivateInput()
        {
            dispatcher.Dispatch(IntroVehicleEvent.ActivateInput);
        }

        void FixedUpdate()
        {
            Chopper.LookAt(LookTo);
            // The smoke follows the chopper on x and z but keeps its own height.
            Smoke.position = new Vector3(Chopper.position.x, Smoke.position.y, Chopper.position.z);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        public void Skip()
        {
            // Skip raises the same events as GetOff, plus one more ActivateInput, then destroys
            // the view without waiting for the tweens.
            GetOff();
            ActivateInput();
            Destroy();
        }
    }
}
