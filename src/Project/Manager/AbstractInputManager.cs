/*
 * Turns pointer rays into squad commands with cursor feedback. Fire, Move and ShowHealthBar each
 * raycast against a single layer, check the hit, dispatch an InputManagerEvent and play a cursor
 * animation. Grenade skips the raycast and reuses the last hit point. Every raycast writes the
 * shared _hit field, which Grenade and the enemy branch of AnimateCursor read later, so they rely
 * on whichever raycast ran before them. The enemy and team circles are parented to the hit object
 * while they animate and return under CursorCircle when their tween ends.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.Manager
{
    public class AbstractInputManager : EventView, IInputManager
    {
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public Transform CursorObject;
        public Transform CursorHead;
        public Transform CursorCircle;
        public Transform MoveCircle;
        public Transform EnemyCircle;
        public Transform TeamCircle;

        #region Hidden

        protected Camera _camera;

        public Transform Cursor => CursorObject.transform;

        /// <summary>
        /// Overwritten by every raycast below, so Grenade and the enemy circle use whichever
        /// raycast ran last.
        /// </summary>
        private RaycastHit _hit;
        private Vector3 _firePosition;
        private Vector3 _cursorPosition;
        private PointerEventData _eventDataCurrentPosition;
        /// <summary>
        /// RaycastAll clears and refills this list on each UI check, so it can be reused without
        /// growing.
        /// </summary>
        private List<RaycastResult> _results;
        private NavMeshPath _navMeshPath;

        /// <summary>
        /// Set by a successful Move and not cleared in this class.
        /// </summary>
        protected bool dragging;

        #endregion

        public virtual Camera Camera { set { _camera = value; } }

        public void Hack()
        {
            dispatcher.Dispatch(InputManagerEvent.Hack);
        }

        #region Mono

        protected override void Start()
        {
            base.Start();

            // Buffers reused by every UI check and path query.
            _eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            _results = new List<RaycastResult>();
            _navMeshPath = new NavMeshPath();
        }

        #endregion

        #region Pointer Over Ui

        protected bool IsPointerOverUiObject()
        {
            // Covers a UI check that runs before Start has created the buffers.
            if (_eventDataCurrentPosition == null)
            {
                _eventDataCurrentPosition = new PointerEventData(EventSystem.current);
                _results = new List<RaycastResult>();
            }

            _eventDataCurrentPosition.position = Input.mousePosition;
            // Any UI raycast result at the mouse position counts as over UI, whatever element it
            // hits.
            EventSystem.current.RaycastAll(_eventDataCurrentPosition, _results);
            return _results.Count > 0;
        }

        #endregion

        #region Fire

        protected bool Fire(Ray ray)
        {
            // Only colliders on the EnemyCollider layer within 100 units count; the mask is the
            // single bit for that layer.
            if (!Physics.Raycast(ray, out _hit, 100.0f, 1 << LayerMask.NameToLayer("EnemyCollider")))
            {
                return false;
            }

            // A hit whose DamageTaker, found on the collider or a parent, is dead is ignored, so
            // dead enemies cannot be targeted.
            if (_hit.transform.GetComponentInParent<DamageTaker>() != null && _hit.transform.GetComponentInParent<DamageTaker>().IsDead)
            {
                return false;
            }

            // The aim point is the hit object's pivot raised 1.5 units, not the surface point the
            // ray struck.
            _firePosition = _hit.transform.position;
            _firePosition.y += 1.5f;

            dispatcher.Dispatch(InputManagerEvent.Fire, _firePosition);

            AnimateCursor(SelectedCircle.EnemyCircle);

            return true;
        }
        #endregion

        #region Grenade

        /// <summary>
        /// The ray is unused and the target comes from _hit, so a raycast must already have run in
        /// the same input step; the result is always true.
        /// </summary>
        protected bool Grenade(Ray ray)
        {
            _firePosition = _hit.point;
            dispatcher.Dispatch(InputManagerEvent.Grenade, _firePosition);

            return true;
        }

        #endregion

        #region Move

        /// <summary>
        /// Succeeds only when the ray hits the Trooper layer; the team circle is attached to the
        /// hit trooper and health bars are requested.
        /// </summary>
        protected bool ShowHealthBar(Ray ray)
        {
            if (!Physics.Raycast(ray, out _hit, 100.0f, 1 << LayerMask.NameToLayer("Trooper")))
            {
                return false;
            }

            SetCursorPosition(_hit.point);
            TeamCircle.SetParent(_hit.transform);
            AnimateCursor(SelectedCircle.TeamCircle);
            dispatcher.Dispatch(InputManagerEvent.ShowHealts);
            return true;
        }

        /// <summary>
        /// Plays the same circle highlight as ShowHealthBar for a known trooper, with no raycast or
        /// event.
        /// </summary>
        public void ShowTrooperCircle(GameObject trooper)
        {
            TeamCircle.SetParent(trooper.transform);
            SetCursorPosition(trooper.transform.position);
            AnimateCursor(SelectedCircle.TeamCircle);
        }

        /// <summary>
        /// Checks run in this order: a running dragger, a ground hit, a captain, then a navmesh
        /// path from the captain. The move is rejected if the path ends more than 0.3 units from
        /// the tapped point or is longer than 60 units.
        /// </summary>
        protected bool Move(Ray ray, bool showCursor)
        {
            if (gameModel.DraggerRunning)
            {
                return false;
            }

            if (!Physics.Raycast(ray, out _hit, 100.0f, 1 << LayerMask.NameToLayer("Ground")))
            {
                return false;
            }

            if (teamModel.Captain == null)
            {
                return false;
            }

            NavMeshAgent agent = teamModel.Captain.GetComponent<NavMeshAgent>();

            if (!NavMesh.CalculatePath(agent.transform.position, _hit.point, -1, _navMeshPath))
            {
                return false;
            }

            float distance = 0.0f;

            // Path length is the sum of corner-to-corner distances; corners (0,0,0), (3,0,4) and
            // (3,0,10) give 5 + 6 = 11.
            for (int i = 0; i < _navMeshPath.corners.Length - 1; i++)
            {
                distance += Vector3.Distance(_navMeshPath.corners[i], _navMeshPath.corners[i + 1]);
            }

            // CalculatePath also succeeds with a partial path, so a last corner that stops short
            // of the hit means the point cannot be reached.
            if (Vector3.Distance(_navMeshPath.corners[_navMeshPath.corners.Length - 1], _hit.point) > 0.3f)
            {
                return false;
            }

            if (distance > 60)
            {
                return false;
            }

            dragging = true;

            dispatcher.Dispatch(InputManagerEvent.Move, _hit.point);
            SetCursorPosition(_hit.point);

            if (showCursor)
            {
                AnimateCursor(SelectedCircle.MoveCircle);
            }

            return true;
        }

        #endregion

        #region Cursor

        /// <summary>
        /// Lifts the cursor 0.1 units above the point so it sits just over the surface.
        /// </summary>
        private void SetCursorPosition(Vector3 point)
        {
            _cursorPosition.x = point.x;
            _cursorPosition.y = point.y + 0.1f;
            _cursorPosition.z = point.z;

            CursorObject.transform.position = _cursorPosition;
        }

        /// <summary>
        /// Completing the old tweens runs their OnComplete callbacks, which hide the circles and
        /// return the enemy circle under CursorCircle before the new animation starts.
        /// </summary>
        private void AnimateCursor(SelectedCircle selectedCircle)
        {
            CursorCircle.DOKill(true);
            MoveCircle.DOKill(true);
            EnemyCircle.DOKill(true);
            CursorHead.DOKill(true);
            // The team circle's tweens are only stopped, as it is already parented to the new
            // trooper and completing them would take it back.
            TeamCircle.DOKill();

            CursorObject.gameObject.SetActive(true);
            // The circle grows from zero each time, and the head is restored to full size after
            // any earlier shrink.
            CursorCircle.localScale = Vector3.zero;
            CursorHead.localScale = Vector3.one;

            if (selectedCircle == SelectedCircle.MoveCircle)
            {
                MoveCircle.gameObject.SetActive(true);
                CursorHead.gameObject.SetActive(true);
                // The circle bounces in over 0.7 seconds and shrinks over 0.2 seconds after that,
                // so the effect lasts 0.9 seconds, as long as the head's jump.
                CursorCircle.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic);
                CursorCircle.DOScale(Vector3.zero, 0.2f).SetDelay(0.7f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    MoveCircle.gameObject.SetActive(false);
                });
                CursorHead.DOLocalJump(Vector3.zero, 2, 1, 0.9f);
                CursorHead.DORotate(new Vector3(0, 360, 0), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
                CursorHead.DOScale(Vector3.zero, 0.2f).SetDelay(0.7f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    CursorHead.gameObject.SetActive(false);
                });
            }
            else if (selectedCircle == SelectedCircle.EnemyCircle)
            {
                EnemyCircle.gameObject.SetActive(true);
                // Parenting to the hit enemy keeps the circle on it while it moves;
                // EnemyCircleOnComplete takes it back.
                EnemyCircle.SetParent(_hit.transform);
                EnemyCircle.localPosition = Vector3.zero;
                EnemyCircle.localScale = Vector3.zero;

                EnemyCircle.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic);
                EnemyCircle.DOScale(Vector3.zero, 0.2f).SetDelay(0.5f).SetEase(Ease.InQuad).OnComplete(EnemyCircleOnComplete);
            }
            else
            {
                TeamCircle.gameObject.SetActive(true);
                TeamCircle.localPosition = Vector3.zero;
                TeamCircle.localScale = Vector3.zero;

                TeamCircle.DOScale(Vector3.one*300, 0.7f).SetEase(Ease.OutElastic);
                TeamCircle.DOScale(Vector3.zero, 0.2f).SetDelay(0.7f).SetEase(Ease.InQuad).OnComplete(TeamCircleOnComplete);
            }
        }

        /// <summary>
        /// Returns the circle under CursorCircle and hides it, so the trooper no longer carries it.
        /// </summary>
        private void TeamCircleOnComplete()
        {
            TeamCircle.SetParent(CursorCircle.transform);
            TeamCircle.gameObject.SetActive(false);
        }

        private void EnemyCircleOnComplete()
        {
            EnemyCircle.SetParent(CursorCircle.transform);
            EnemyCircle.gameObject.SetActive(false);
        }

        #endregion
    }
}
