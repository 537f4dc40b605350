/*
 * Resumes play by dispatching a timescale of 1 and then a screen change to the screen named
 * "HudScreen".
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Project.Controller.Game
{
	public class ResumeCommand : EventCommand
	{
		public override void Execute()
		{
			// The 1 goes out as a boxed int, and SetTimescaleCommand unboxes evt.data as int.
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "HudScreen");
		}
	}
}
