using UnityEngine;

namespace Assets.Scripts.Project.Utils
{
	/// <summary>
	/// The fields of a touch, kept between frames, from which InputHelper makes a Touch for the
	/// mouse.
	/// </summary>
	public class TouchCreator
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public int fingerId;

		public Touch Create()
		{
			return new Touch
			{
				phase = phase,
				position = position,
				deltaPosition = deltaPosition,
				fingerId = fingerId
			};
		}
	}
}
