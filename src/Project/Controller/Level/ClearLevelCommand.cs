/*
 * Tears down a level by clearing the three special bundle layers with the same true flag, emptying
 * the background scene layer and disbanding the team.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
	public class ClearLevelCommand : EventCommand
	{
		[Inject]
		public ISceneModel sceneModel { get; set; }

		[Inject]
		public IBundleModel bundleModel { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		public override void Execute()
		{
			bundleModel.Clear(BundleLayer.Special1, true);
			bundleModel.Clear(BundleLayer.Special2, true);
			bundleModel.Clear(BundleLayer.Special3, true);

			sceneModel.Clear(SceneLayer.Background);

			// The team is disbanded last, after its bundles and scene are cleared.
			teamModel.Disband();
		}
	}
}
