/*
 * Turns touch input into the base class's actions. A new single touch first tries to show a health
 * bar, then to fire, and otherwise issues a move. A touch that is held re-issues moves while
 * dragging. Two touches pinch-zoom the camera's field of view. No input is handled while there is
 * no camera or while the pointer is over UI.
 */
using System;
using Assets.Scripts.Project.Config;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
	public class MobileInputManager : AbstractInputManager
	{
		public float ZoomSpeed = 0.25f;

		private Ray _ray;

		private float _touchStartTime;
		private bool _touching;

		private Touch _touchZero;
		private Touch _touchOne;

		private Vector2 _touchZeroPrevPos;
		private Vector2 _touchOnePrevPos;

		private float _prevTouchDeltaMag;
		private float _touchDeltaMag;
		private float _deltaMagnitudeDiff;
		/// <summary>
		/// Time of the last tap that ended in a move; the hold and release checks below both
		/// measure from it.
		/// </summary>
		private DateTime _touchTime;


		[JetBrains.Annotations.UsedImplicitly]
		private void Update()
		{
			if (_camera == null)
			{
				return;
			}

			if (IsPointerOverUiObject())
			{
				return;
			}

			if (Input.touchCount == 1)
			{
				_touchZero = Input.GetTouch(0);

				if (Input.touches[0].phase == TouchPhase.Began)
				{
					dragging = false;
					_ray = _camera.ScreenPointToRay(Input.mousePosition);
					if (ShowHealthBar(_ray))
					{
						return;
					}

					if (Fire(_ray))
					{
						return;
					}

					_touchTime = DateTime.Now;
					Move(_ray, true);
				}

				else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
				{
					var diff = DateTime.Now.Subtract(_touchTime);

					// Re-issues a move on each frame that falls in the last 50 ms of every 500 ms
					// since the tap. For example, 1470 ms gives 1470 % 500 = 470, so a move is
					// sent; 1300 ms gives 300, so nothing happens.
					if (diff.TotalMilliseconds%500 > 450)
					{
						if (dragging)
						{
							_touchTime.AddMilliseconds(50);
							_ray = _camera.ScreenPointToRay(Input.touches[0].position);
							Move(_ray, true);
							return;
						}
					}
				}

				else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
				{
					var diff = DateTime.Now.Subtract(_touchTime);
					// A release ends a drag only after a hold of more than 500 ms. If a health bar
					// is shown at the release point, dragging stays true.
					if (diff.TotalMilliseconds > 500)
					{
						if (dragging)
						{
							_ray = _camera.ScreenPointToRay(Input.touches[0].position);
							if (ShowHealthBar(_ray))
							{
								return;
							}
							dragging = false;
							return;
						}
					}
				}
			}

			if (Input.touchCount == 2)
			{
				// PinchZoom reads _touchZero, so it is refreshed here before the call.
				_touchZero = Input.GetTouch(0);
				PinchZoom();
			}

			if (Input.GetMouseButtonDown(0))
			{
				SetPos(true);
			}
		}

		/// <summary>
		/// The camera zooms by the change in finger distance. Example: the fingers were 200 px
		/// apart and are now 180 px apart, a difference of 20, so fieldOfView rises by 20 × 0.25 =
		/// 5 (zooming out). Spreading the fingers lowers the field of view, and the result is
		/// clamped to the GameConstant limits.
		/// </summary>
		private void PinchZoom()
		{
			_touchOne = Input.GetTouch(1);

			_touchZeroPrevPos = _touchZero.position - _touchZero.deltaPosition;
			_touchOnePrevPos = _touchOne.position - _touchOne.deltaPosition;

			_prevTouchDeltaMag = (_touchZeroPrevPos - _touchOnePrevPos).magnitude;
			_touchDeltaMag = (_touchZero.position - _touchOne.position).magnitude;

			_deltaMagnitudeDiff = _prevTouchDeltaMag - _touchDeltaMag;

			_camera.fieldOfView += _deltaMagnitudeDiff*ZoomSpeed;
			_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, GameConstant.CameraMinFov, GameConstant.CameraMaxFov);
		}

		private void SetPos(bool showCursor)
		{
			// Reads the mouse position, which a touch also moves, so a mouse click without touch
			// works too.
			_ray = _camera.ScreenPointToRay(Input.mousePosition);
			if (ShowHealthBar(_ray))
			{
				return;
			}

			if (Fire(_ray))
			{
				return;
			}
			_touchTime = DateTime.Now;
			Move(_ray, showCursor);
		}
	}
}
