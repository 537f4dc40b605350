/*
 * Plays a list of QuestDialog steps with the level camera. Dialog and DialogCoroutine call each
 * other with a step index. Each step may disable LevelCamera and tween the camera to a spot in
 * front of and above its target, show a bubble, then wait FocusDuration. After the last step the
 * camera eases back to local zero with a 45° tilt. Dialog at index Count then re-enables
 * LevelCamera and, one second later, dispatches ActiveInput. _inFocus blocks the A-key test dialog
 * while a focus is running.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class FocusCamera : EventView
    {
       private Transform FocusTarget;
        private bool _inFocus;
        private GameObject _focusCam;
        private LevelCamera _lvlCam;
        private Camera _cam;
        private float _animTime;
        private Vector3 _focusDirection;
        public List<QuestDialog> TestQuest;

        protected override void Start()
        {
            base.Start();
            _lvlCam = GetComponent<LevelCamera>();
            _cam = _lvlCam.cam;
        }
    
    
    
    [UsedImplicitly]
    	private void FixedUpdate()
    {
        // Pressing A plays TestQuest only when no focus is running.
        if (_inFocus){return;}
	        if (Input.GetKeyUp (KeyCode.A)) {
            Dialog(TestQuest);
	        }
    }
    
        /// <summary>
        /// show a distance local point and wait 
        /// </summary>
        /// <param name="QD"></param>
        /// <param name="no"></param>
	    public void Dialog(List<QuestDialog> QD, int no = 0)
    {
        // Reaching Count ends the sequence; an empty list ends at once.
        if (no == QD.Count)
        {
            //kill anim
            _cam.transform.DOKill();
            //set local zero
            _cam.transform.localPosition = Vector3.zero;
            _inFocus = false;
            _lvlCam.enabled = true;
            // FixCam snaps the camera to local zero again after one second, then asks for input to
            // return.
            StartCoroutine(FixCam());

            return;
        }
        StartCoroutine(DialogCoroutine(QD, no));
	    }
	    private IEnumerator FixCam()
	    {
	        yield return new WaitForSeconds(1);
            //kill anim
            _cam.transform.DOKill();
            //set local zero
            _cam.transform.localPosition = Vector3.zero;
            // activate input
            dispatcher.Dispatch(FocusCameraEvent.ActiveInput);

        }
	    /// <summary>
	    /// dialog coroutine
	    /// </summary>
	    /// <param name="QD"></param>
	    /// <param name="no"></param>
	    /// <returns></returns>
	    private IEnumerator DialogCoroutine(List<QuestDialog> QD, int no = 0)
	    {
	        FocusTarget = QD[no].FocusTarget;
	        // A missing target or a FreezeCam step leaves the camera in place with a wait of zero.
	        if (FocusTarget == null || QD[no].FreezeCam)
	        {
	            _animTime = 0;
	        }
	        else
	        {
	            _inFocus = true;
	            _lvlCam.enabled = false;
	            _focusCam = new GameObject();
	            // For a target at the origin facing +z, the spot is (0,6,10), and the look
	            // direction is (0,0,-5) minus (0,6,10), which is (0,-6,-15): down and back past
	            // the target.
	            _focusCam.transform.position = FocusTarget.position + FocusTarget.forward * 10;
	            _focusCam.transform.position += new Vector3(0, 6, 0);
	            _focusDirection = FocusTarget.position -( FocusTarget.forward * 5) - _focusCam.transform.position;
	            // The duration is distance/100 + 0.5, so a 150-unit move takes 2 seconds.
	            // CutTransition sets it to 0.
	            _animTime = Vector3.Distance(_focusCam.transform.position, _cam.transform.position) / 100 + 0.5f; // distance/speed (100)

	            if (QD[no].CutTransition) { _animTime = 0; }

	            //kill anim
	            _cam.transform.DOKill();
	            //anim
	            _cam.transform.DOLookAt(_cam.transform.position + _focusDirection, _animTime).SetEase(Ease.InOutQuad);
	            _cam.transform.DOMove(_focusCam.transform.position, _animTime).SetEase(Ease.InOutQuad);
	            // The tweens already hold the position as a Vector3, so the helper object can be
	            // destroyed right away.
	            Destroy(_focusCam);

	        }

	        yield return new WaitForSeconds(_animTime);

	        // Steps with an empty key show no bubble. The bubble lasts 2 seconds, at scale 3 when
	        // unfocused and 1 when focused.
	        if (QD[no].DialogKey != string.Empty)
	        {
	            if (!_inFocus)
	            {
	                Bubble.Get(FocusTarget, QD[no].DialogKey, 2,3);
	            }
	            else
	            {
	                Bubble.Get(FocusTarget, QD[no].DialogKey, 2, 1);
	            }
	        }
            yield return new WaitForSeconds(QD[no].FocusDuration);
            no++;
	        if (no == QD.Count)
	        {
	            // The return tween uses the same distance/100 + 0.5 rule, measured from the local
	            // origin.
	            _animTime = Vector3.Distance(Vector3.zero, _cam.transform.localPosition) / 100 + 0.5f; // distance/speed (100)
	            //kill anim
	            _cam.transform.DOKill();
	            //anim
	            _cam.transform.DOLocalMove(Vector3.zero, _animTime).SetEase(Ease.InOutQuad);
	            _cam.transform.DOLocalRotate(new Vector3(45,0,0), _animTime).SetEase(Ease.InOutQuad);
                // The extra 0.2 seconds lets the return tween finish before Dialog restores the
                // camera.
                yield return new WaitForSeconds(_animTime + 0.2f);
	        }

	        // This call either starts the next step's coroutine or, at index Count, runs the
	        // ending branch.
	        Dialog(QD, no);
            
	    }
    }

}
