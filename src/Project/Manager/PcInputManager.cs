/*
 * Turns mouse input into the base class's actions, in the same way the touch manager handles taps.
 * Clicking tries a health bar, then fire, then move. Holding the button repeats moves while
 * dragging. The H key triggers Hack, and the scroll wheel zooms the field of view on every frame.
 */
using System;
using Assets.Scripts.Project.Config;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
	public class PcInputManager : AbstractInputManager
	{
		private Ray _ray;
		private float _fov;
		private const float Sensitivity = 20;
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

			if (Input.GetMouseButtonDown(0))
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

			else if (Input.GetMouseButton(0))
			{
				var diff = DateTime.Now.Subtract(_touchTime);

				// Same 500 ms cycle as on touch: moves repeat only on frames in the last 50 ms of
				// each cycle, and only while dragging is true.
				if (diff.TotalMilliseconds % 500 > 450)
				{
					if (dragging)
					{
						_touchTime.AddMilliseconds(50);
						_ray = _camera.ScreenPointToRay(Input.mousePosition);
						Move(_ray, true);
						return;
					}
				}
			}

			else if (Input.GetMouseButtonUp(0))
			{
				var diff = DateTime.Now.Subtract(_touchTime);
				// Clears dragging on release after more than 500 ms, unless a health bar is shown
				// at the cursor.
				if (diff.TotalMilliseconds > 500)
				{
					if (dragging)
					{
						_ray = _camera.ScreenPointToRay(Input.mousePosition);
						if (ShowHealthBar(_ray))
						{
							return;
						}
						dragging = false;
						return;
					}
				}
			}

			if (Input.GetKeyDown(KeyCode.H))
			{
				Hack();
			}
			
			Zoom();
		}

		/// <summary>
		/// Example: a scroll axis value of 0.1 lowers fov by 0.1 × 20 = 2, zooming in; the result
		/// is clamped to the GameConstant limits.
		/// </summary>
		private void Zoom()
		{
			_fov = _camera.fieldOfView;
			_fov -= Input.GetAxis("Mouse ScrollWheel") * Sensitivity;
			_fov = Mathf.Clamp(_fov, GameConstant.CameraMinFov, GameConstant.CameraMaxFov);
			_camera.fieldOfView = _fov;
		}
	}
}
