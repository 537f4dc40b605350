// Test of the StrangeIoC stand-in's mediation: a view under a context view gets its mediator
// from that context, and the mediator is removed when the view is destroyed.
using System;
using System.IO;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests.Strange
{
    public class MediationTests
    {
        private class TestView : EventView
        {
        }

        private class TestMediator : EventMediator
        {
            /// <summary>
            /// Static so the test can reach the mediator instance the context creates; the test
            /// resets both fields before use because static values outlive a single test.
            /// </summary>
            public static TestMediator registered;
            public static bool removed;

            [Inject]
            public TestView view { get; set; }

            public override void OnRegister()
            {
                registered = this;
            }

            public override void OnRemove()
            {
                removed = true;
            }
        }

        private class SceneContext : MVCSContext
        {
            public SceneContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                // The base mappings run first, then the view-to-mediator binding is added on top
                // of them.
                base.mapBindings();
                mediationBinder.Bind<TestView>().To<TestMediator>();
            }
        }

        [Fact]
        public void ViewUnderContextViewIsMediatedUntilDestroyed()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "strange-tests-" + Guid.NewGuid().ToString("N")));
            // Cleared here so a mediator left from an earlier run cannot pass the assertions
            // below.
            TestMediator.registered = null;
            TestMediator.removed = false;
            new MVCSContext(new GameObject("Root").AddComponent<ContextView>());
            ContextView sceneView = new GameObject("Scene").AddComponent<ContextView>();
            new SceneContext(sceneView);

            GameObject viewObject = new GameObject("View");
            // The view is parented under the scene context view before the component is added,
            // since the assertions right after AddComponent expect the mediator to exist already.
            viewObject.transform.SetParent(sceneView.transform);
            TestView view = viewObject.AddComponent<TestView>();

            Assert.NotNull(TestMediator.registered);
            Assert.Same(view, TestMediator.registered.view);
            Assert.Same(viewObject, TestMediator.registered.gameObject);

            UnityEngine.Object.Destroy(viewObject);
            // Unity's Object.Destroy is deferred, so removal is checked only after a step.
            Engine.Step();
            Assert.True(TestMediator.removed);
        }
    }
}
