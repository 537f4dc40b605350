/*
 * Loads the "common" bundle into the common layer and stays retained until a BundleEvent.Loaded
 * event names that bundle. It then stops listening, dispatches SystemEvent.InitGame and releases.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Events;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Controller.Init
{
	public class LoadCommonBundleCommand : EventCommand
	{
		private const string LibName = "common";

		[Inject]
		public IBundleModel bundleModel { get; set; }

		public override void Execute()
		{
			dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);

			bundleModel.LoadBundle(LibName, BundleLayer.Common, true);

			Retain();
		}

		private void OnBundleLoaded(IEvent payload)
		{
			var data = payload.data as BundleLoadData;

			// Loaded events for other bundles are ignored and the listener stays in place.
			if (data.Name == LibName)
			{
				dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
				dispatcher.Dispatch(SystemEvent.InitGame);

				Release();
			}
		}
	}
}
