// BundleModel as the root contexts bind it: each LoadBundle ends in BundleEvent.Loaded on the
// context dispatcher, carrying the name that was asked for, and a request made while another
// downloads waits its turn.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Core.Manager.Bundle;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests.Core
{
    public class BundleModelTest
    {
        /// <summary>
        /// Binds IBundleModel as a cross-context singleton, so GetInstance below returns the one
        /// BundleModel this context shares.
        /// </summary>
        private class TestContext : MVCSContext
        {
            public TestContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                injectionBinder.Bind<IBundleModel>().To<BundleModel>().ToSingleton().CrossContext();
            }
        }

        [Fact]
        public void ReportsLoadedForTheNameAsked()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "bundle-model-test-" + Guid.NewGuid().ToString("N")));
            TestContext context = new TestContext(new GameObject("Main").AddComponent<ContextView>());

            List<string> loaded = new List<string>();
            // Both listeners write into one list. An error shows up as "error name", so a failed
            // load makes the final Equal fail with a readable entry instead of missing silently.
            context.dispatcher.AddListener(BundleEvent.Loaded,
                (IEvent evt) => loaded.Add(((BundleLoadData) evt.data).Name));
            context.dispatcher.AddListener(BundleEvent.Error,
                (IEvent evt) => loaded.Add("error " + ((BundleLoadData) evt.data).Name));

            IBundleModel bundleModel = context.injectionBinder.GetInstance<IBundleModel>();
            bundleModel.LoadBundle("common", BundleLayer.Common, true);
            // This is asked for while "common" is still loading, so the expected order proves the
            // second request waits its turn.
            bundleModel.LoadBundle("ruralareas", BundleLayer.Special1);

            // Steps at most 30 frames and stops early once both answers are in. If either never
            // arrives, the list stays short and the assertion fails.
            for (int i = 0; i < 30 && loaded.Count < 2; i++)
            {
                Engine.Step();
            }

            Assert.Equal(new[] { "common", "ruralareas" }, loaded);
        }
    }
}
