/*
 * Prepares a freshly loaded level. It pre-creates pools of bullets, grenades, score flyers and
 * bubbles, adding fifteen enemies when the mission has a survival quest. It then switches to the
 * HUD, forces a garbage collection, tracks the load and dispatches LevelLoaded.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts.Project.Controller.Level
{
	public class LevelLoadedCommand : EventCommand
	{
		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		public override void Execute()
		{
			Bullet.Pool(50);
			Grenade.Pool(6);

			if (missionModel.HasSurvivalQuest)
			{
				Entity.Enemy.Enemy.Pool(15);
			}

			ScoreFlyer.Pool(15);
			Bubble.Pool(3);

			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "HudScreen");

			// A full collection runs right after pooling and before LevelLoaded is dispatched.
			GC.Collect();

			trackingService.Event("Level", "Loaded", missionModel.CurrentLevel.Id.ToString());
			dispatcher.Dispatch(GamePlayEvent.LevelLoaded);
		}
	}
}
