/*
 * Loads saved player data through the save service, using a freshly reset PlayerModel as the
 * template, and waits retained for SaveEvent.DataReady. The handler stops listening and copies the
 * settings, player, stats and user parts of the loaded model into the injected player model. It
 * then applies the quality level, dispatches InitGame and releases.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Save;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class LoadUserDataCommand : EventCommand
	{
		[Inject]
		public IPlayerModel playerModel { get; set; }

		[Inject]
		public ISaveService saveService { get; set; }

		public override void Execute()
		{
			var template = new PlayerModel();
			template.Reset();
			saveService.SetTemplate(template);
			dispatcher.AddListener(SaveEvent.DataReady, OnDataReady);
			// Retained until DataReady fires, which may happen inside LoadData.
			Retain();
			saveService.LoadData();
		}

		private void OnDataReady(IEvent payload)
		{
			dispatcher.RemoveListener(SaveEvent.DataReady, OnDataReady);
			var playerModelNew = saveService.GetData<IPlayerModel>();
			// The injected model object stays the same and only its parts are replaced by the
			// loaded ones.
			playerModel.Settings = playerModelNew.Settings;
			playerModel.ExtraSettings = playerModelNew.ExtraSettings;
			playerModel.Player = playerModelNew.Player;
			playerModel.Stats = playerModelNew.Stats;
			playerModel.User = playerModelNew.User;
			// The saved quality is applied, as the online start does once its settings arrive.
			QualitySettings.SetQualityLevel(playerModel.Settings.Quality);
			dispatcher.Dispatch(SystemEvent.InitGame);
			Release();
		}
	}
}
