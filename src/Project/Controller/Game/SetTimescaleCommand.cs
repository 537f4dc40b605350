/*
 * Sets Unity's Time.timeScale from the event data, which must unbox as an int.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Game
{
	public class SetTimescaleCommand : EventCommand
	{
		public override void Execute()
		{
			Time.timeScale = (int) evt.data;
		}
	}
}
