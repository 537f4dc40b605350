/*
 * Loads the bundle named after the current level's environment into the Special1 layer and stays
 * retained until the bundle model raises Loaded or Error. Either handler removes both listeners
 * and releases the command; an error is only logged, and the flow is not stopped here.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model.Mission;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadEnvSetCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void Execute()
        {
            // Registered before the load starts; any Loaded or Error event ends the command,
            // whichever bundle it concerns.
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);

            // The environment enum name is lower-cased, so EnvironmentType.RuralAreas becomes the
            // bundle name "ruralareas".
            bundleModel.LoadBundle(missionModel.CurrentLevel.Environment.ToString().ToLower(), BundleLayer.Special1, false);

            Retain();
        }

        private void OnBundleError(IEvent payload)
        {
            dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.RemoveListener(BundleEvent.Error, OnBundleError);

            UnityEngine.Debug.LogWarning("Environment bundle loading error.");

            Release();
        }

        private void OnBundleLoaded(IEvent payload)
        {
            dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.RemoveListener(BundleEvent.Error, OnBundleError);

            Release();
        }
    }
}
