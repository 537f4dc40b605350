/*
 * Reads pointer input and treats the left mouse button as one extra touch alongside the real ones.
 * GetTouches keeps that synthesized touch in a static field between calls, so its deltas measure
 * movement since the previous call. IsPointerOverUiObject tests whether the mouse position hits
 * any raycast target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.Utils
{
	public static class InputHelper
	{
		//***** STATIC FIELDS ***** //
		private static TouchCreator _lastFakeTouch;

		//***** STATIC METHODS ***** //
		public static bool IsPointerOverUiObject()
		{
			// Every raycaster in the current EventSystem is queried, and any hit counts; this
			// throws if EventSystem.current is missing.
			var eventData = new PointerEventData(EventSystem.current)
			{
				position = new Vector2(Input.mousePosition.x, Input.mousePosition.y),
			};
			var results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, results);
			return (results.Count > 0);
		}

		public static List<Touch> GetTouches()
		{
			var touches = new List<Touch>();
			touches.AddRange(Input.touches);

			// The no-button branch below discards the fake touch, so a fresh one is created at the
			// start of each press and no stale position leaks into its deltas.
			if(_lastFakeTouch == null)
			{
				_lastFakeTouch = new TouchCreator();
			}

			// Checked first because GetMouseButton is also true on the press frame; Began starts
			// with zero delta at the press point, and fingerId is always 0.
			if(Input.GetMouseButtonDown(0))
			{
				_lastFakeTouch.phase = TouchPhase.Began;
				_lastFakeTouch.deltaPosition = new Vector2(0, 0);
				_lastFakeTouch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				_lastFakeTouch.fingerId = 0;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				_lastFakeTouch.phase = TouchPhase.Ended;
				Vector2 newPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				// Example: last position (100,200) and release at (130,190) give deltaPosition
				// (30,-10).
				_lastFakeTouch.deltaPosition = newPos - _lastFakeTouch.position;
				_lastFakeTouch.position = newPos;
				_lastFakeTouch.fingerId = 0;
			}
			else if(Input.GetMouseButton(0))
			{
				// Delta is the movement since the previous call, then position advances, so the
				// per-call deltas sum to the whole drag.
				_lastFakeTouch.phase = TouchPhase.Moved;
				Vector2 newPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				_lastFakeTouch.deltaPosition = newPos - _lastFakeTouch.position;
				_lastFakeTouch.position = newPos;
				_lastFakeTouch.fingerId = 0;
			}
			else
			{
				// With no button activity nothing is appended, and the next press starts over.
				_lastFakeTouch = null;
			}

			if(_lastFakeTouch != null)
			{
				// Appended after the real touches, so it is always last in the list.
				touches.Add(_lastFakeTouch.Create());
			}

			return touches;
		}
	}
}
