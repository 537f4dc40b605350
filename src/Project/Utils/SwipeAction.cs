/*
 * Value type carrying one swipe's measurements, with no logic but ToString; assignment copies it,
 * so edits to a copy don't reach the original.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Utils
{
	public struct SwipeAction
	{
		public SwipeDirection direction;
		public Vector2 rawDirection;
		public Vector2 startPosition;
		public Vector2 endPosition;
		public float startTime;
		public float endTime;
		public float duration;
		public bool longPress;
		public float distance;
		public float longestDistance;

		public override string ToString()
		{
			// Duration prints to two decimals, for example 0.347 as 0.35s; rawDirection appears as
			// Delta.
			return string.Format("[SwipeAction: {0}, From {1}, To {2}, Delta {3}, Time {4:0.00}s]", this.direction, this.startPosition, this.endPosition, this.rawDirection, this.duration);
		}
	}
}
