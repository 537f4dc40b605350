/*
 * Raises lobby events for its mediator: the start button and the Escape key each first request the
 * "button" sound, then dispatch start or quit.
 */
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using JetBrains.Annotations;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyScreenView : EventView
	{
		public Transform TrooperContainer;

		public void OnGameStartClicked()
		{
			dispatcher.Dispatch(LoobyScreenEvent.EffectSound, "button");
			dispatcher.Dispatch(LoobyScreenEvent.GameStart);
			
		}

		[UsedImplicitlyAttribute]
		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				dispatcher.Dispatch(LoobyScreenEvent.EffectSound, "button");
				dispatcher.Dispatch(LoobyScreenEvent.Quit);
				
			}
		}
	}
}
