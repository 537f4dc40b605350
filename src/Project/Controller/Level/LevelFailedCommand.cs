/*
 * Handles a failed level. It settles the grenade balance and saves, then runs a coroutine that
 * deactivates input and waits three seconds. After the wait it shows the fail screen, unless
 * CancelFail arrived in the meantime. The command stays retained while the coroutine runs and is
 * released on both paths.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
	public class LevelFailedCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		/// <summary>
		/// Set by the CancelFail handler and read once, after the three-second wait.
		/// </summary>
		private bool _cancel;

		public override void Execute()
		{
			dispatcher.Dispatch(GamePlayEvent.CalculateGrenade);
			dispatcher.Dispatch(BaseGameEvent.SaveGame);

			dispatcher.AddListener(GamePlayEvent.CancelFail, CencelFail);
			// Kept alive for the coroutine; Failed releases it.
			Retain();
			ContextView.GetComponent<MonoBehaviour>().StartCoroutine(Failed());
		}

		private void CencelFail(IEvent payload)
		{
			dispatcher.RemoveListener(GamePlayEvent.CancelFail, CencelFail);
			_cancel = true;
			ContextView.GetComponent<MonoBehaviour>().StopCoroutine(Failed());
		}

		private IEnumerator Failed()
		{
			dispatcher.Dispatch(InputManagerEvent.Deactivate);
			// WaitForSeconds counts scaled time, so with Time.timeScale at 0 the wait never ends.
			yield return new WaitForSeconds(3f);

			// A cancelled failure releases without resetting the game model or changing the
			// screen.
			if (_cancel)
			{
				Release();
				yield break;
			}

			gameModel.Reset();
			dispatcher.RemoveListener(GamePlayEvent.CancelFail, CencelFail);
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "FailScreen");
			Release();
		}
	}
}
