/*
 * Marks the player as new when PlayerPrefs has no key named after the application identifier, then
 * dispatches SystemEvent.UserChecked.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class CheckUserCommand : EventCommand
	{
		[Inject]
		public IPlayerModel playerModel { get; set; }

		public override void Execute()
		{
			playerModel.IsNewUser = !PlayerPrefs.HasKey(Application.identifier);
			dispatcher.Dispatch(SystemEvent.UserChecked);
		}
	}
}
