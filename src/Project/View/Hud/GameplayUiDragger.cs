/*
 * Drag handle on the gameplay HUD for a throwable item, driven by Unity's drag and pointer
 * callbacks. When a drag begins, an icon is shown and TrooperStopping is sent. While dragging, the
 * icon follows the pointer on the parent canvas. On release the icon is hidden and returned to its
 * start position, a ray from the level camera picks a point in the scene, a throw event carries
 * that point, and TrooperMoveActive closes the drag. CheckDragger gates the callbacks and accepts
 * only the Grenade type with a positive GrenadeCount while no 2D trigger overlaps.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.Trooper;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.View.Hud
{
    public class GameplayUiDragger : EventView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
    {
        /// <summary>
        /// This is cleared while the dragger overlaps a 2D trigger, and it blocks all drag
        /// callbacks until the overlap ends, but for the end of a drag already begun.
        /// </summary>
        private bool _drag = true;
        /// <summary>
        /// Icon shown during a drag. Its active state tells OnEndDrag that a drag is in progress.
        /// </summary>
        public GameObject ItemBeingDragged;
        private Vector3 _startPosition;
        private Canvas _myCanvas;
        private Vector2 _pos;
        /// <summary>
        /// Copied in by the mediator. At 0, dragging is refused and a pointer press opens the map
        /// instead.
        /// </summary>
        public int GrenadeCount;

        public enum GameplayDragType
        {
            Empty,
            Bazooka,
            Grenade,
            Missile,
        }

        public GameplayDragType Type;

        private Camera _camera;

        /// <summary>
        /// Write-only. OnEndDrag needs it set and returns with a warning while it is null.
        /// </summary>
        public Camera Camera
        {
            set { _camera = value; }
        }

        [UsedImplicitly]
        protected override void Start()
        {
            // The parent canvas is looked up once; OnDrag needs both the canvas and its
            // worldCamera.
            _myCanvas = GetComponentInParent<Canvas>();
        }

        /// <summary>
        /// Every drag callback must pass this check. If GrenadeCount drops to 0 mid-drag, OnEndDrag
        /// puts the item back and sends TrooperMoveActive, but throws nothing.
        /// </summary>
        private bool CheckDragger()
        {
            if (Type == GameplayDragType.Grenade && GrenadeCount > 0 && _drag)
            {
                return true;
            }
            return false;
        }

        private RaycastHit _hit;

        private Ray _ray;

        public void OnDrag(PointerEventData eventData)
        {
            if (!CheckDragger())
            {
                return;
            }
            // The pointer is turned into a point local to the canvas rectangle and then back into
            // world space, so the icon lands under the pointer whatever the canvas scale.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_myCanvas.transform as RectTransform, Input.mousePosition, _myCanvas.worldCamera, out _pos);
            ItemBeingDragged.transform.position = _myCanvas.transform.TransformPoint(_pos);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!CheckDragger())
            {
                return;
            }
            ItemBeingDragged.SetActive(true);
            // Remembered so that OnEndDrag can put the icon back.
            _startPosition = ItemBeingDragged.transform.position;
            dispatcher.Dispatch(GameplayDragEvent.TrooperStopping);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // A drag whose check fails meanwhile still ends: the icon goes back and nothing is
            // thrown.
            var throwing = CheckDragger();
            if (!throwing && !ItemBeingDragged.activeSelf)
            {
                return;
            }

            // Returning here leaves the icon visible and sends no TrooperMoveActive.
            if (_camera == null)
            {
                Debug.LogWarning("Camera is null or StopDrag is true.");
                return;
            }
            
            _ray = _camera.ScreenPointToRay(Input.mousePosition);
            // The icon is hidden before the UI raycast below, so it is not counted as UI under the
            // pointer.
            ItemBeingDragged.SetActive(false);
            ItemBeingDragged.transform.position = _startPosition;
            
            switch (throwing ? Type : GameplayDragType.Empty)
            {
                case GameplayDragType.Empty:
                    break;
                case GameplayDragType.Grenade:
                {
                    // The ray hits only the Ground layer, up to 100 units; the mask has one bit
                    // set at that layer's index.
                    if (Physics.Raycast(_ray, out _hit, 100, 1 << LayerMask.NameToLayer("Ground")))
                    {
                        List<RaycastResult> results = new List<RaycastResult>();
                        EventSystem.current.RaycastAll(eventData, results);
                        // Releasing over any UI element cancels the throw. The early return keeps
                        // TrooperMoveActive from being sent twice.
                        if (results.Count > 0)
                        {
                            dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
                            return;
                        }
                        dispatcher.Dispatch(GameplayDragEvent.ThrowGrenade, _hit.point);
                    }
                }
                break;
                case GameplayDragType.Bazooka:
                {
                    if (Physics.Raycast(_ray, out _hit, 100))
                    {
                        dispatcher.Dispatch(GameplayDragEvent.ThrowBazooka, _hit.point);
                    }
                }
                break;
                case GameplayDragType.Missile:
                {
                    if (Physics.Raycast(_ray, out _hit, 100, 1 << LayerMask.NameToLayer("Ground")))
                    {
                        dispatcher.Dispatch(GameplayDragEvent.ThrowMissile, _hit.point);
                    }
                }
                break;
            }
            dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
        }

        /// <summary>
        /// Entering any 2D trigger clears _drag and leaving any trigger sets it again. With two
        /// overlapping triggers, leaving one re-enables dragging while still inside the other.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log(other.name);
            _drag = false;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            Debug.Log(other.name);
            _drag = true;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only a count of exactly 0 opens the map.
            if (GrenadeCount == 0)
            {
                dispatcher.Dispatch(GameplayDragEvent.OpenMap);
            }
        }
    }
}
