// Tests of the StrangeIoC stand-in's injection: named bindings, singletons that inject each other
// with [PostConstruct] after injection, and cross-context singletons and events.
using System;
using System.IO;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests.Strange
{
    public class InjectionTests
    {
        /// <summary>
        /// The two values name the two IService bindings.
        /// </summary>
        private enum Kind
        {
            Slow,
            Fast
        }

        private enum TestEvent
        {
            Ping
        }

        private interface IService
        {
        }

        private class SlowService : IService
        {
        }

        private class FastService : IService
        {
        }

        private class Consumer
        {
            /// <summary>
            /// The name picks the SlowService binding, although FastService is bound to the same
            /// interface.
            /// </summary>
            [Inject(Kind.Slow)]
            public IService service { get; set; }
        }

        private class ModelA
        {
            [Inject]
            public ModelB b { get; set; }

            /// <summary>
            /// This field is set in Init, so it records what was injected by the time
            /// [PostConstruct] ran.
            /// </summary>
            public bool injectedBeforePostConstruct;

            [PostConstruct]
            public void Init()
            {
                // This is true only if b had already been injected when PostConstruct ran.
                injectedBeforePostConstruct = b != null;
            }
        }

        private class ModelB
        {
            [Inject]
            public ModelA a { get; set; }
        }

        /// <summary>
        /// Shared is bound cross-context, and its dispatcher shows which context built it.
        /// </summary>
        private class Shared
        {
            [Inject(ContextKeys.CONTEXT_DISPATCHER)]
            public IEventDispatcher dispatcher { get; set; }
        }

        private class RootContext : MVCSContext
        {
            public RootContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                // The two bindings of IService differ only by name; resolving IService needs a
                // name to choose between them.
                injectionBinder.Bind<IService>().To<SlowService>().ToSingleton().ToName(Kind.Slow);
                injectionBinder.Bind<IService>().To<FastService>().ToSingleton().ToName(Kind.Fast);
                // Consumer is not a singleton, so each GetInstance builds and injects a new one.
                injectionBinder.Bind<Consumer>().To<Consumer>();
                // ModelA and ModelB inject each other; as singletons, resolving A builds B, which
                // gets that same A back, so a.b.a is a.
                injectionBinder.Bind<ModelA>().To<ModelA>().ToSingleton();
                injectionBinder.Bind<ModelB>().To<ModelB>().ToSingleton();
                // CrossContext makes the child's GetInstance return the root's instance rather
                // than build its own.
                injectionBinder.Bind<Shared>().To<Shared>().ToSingleton().CrossContext();
                // Bridging Ping forwards a dispatch in either context to the other's dispatcher.
                crossContextBridge.Bind(TestEvent.Ping);
            }
        }

        /// <summary>
        /// The child maps no bindings of its own, so Shared resolves only through the root's
        /// cross-context binding.
        /// </summary>
        private class ChildContext : MVCSContext
        {
            public ChildContext(MonoBehaviour view) : base(view)
            {
            }
        }

        private static RootContext StartRoot()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "strange-tests-" + Guid.NewGuid().ToString("N")));
            return new RootContext(new GameObject("Root").AddComponent<ContextView>());
        }

        [Fact]
        public void NamedBindingAndSingletonsInjectingEachOther()
        {
            RootContext root = StartRoot();

            Assert.IsType<SlowService>(root.injectionBinder.GetInstance<Consumer>().service);
            ModelA a = root.injectionBinder.GetInstance<ModelA>();
            Assert.Same(a, a.b.a);
            Assert.True(a.injectedBeforePostConstruct);
        }

        [Fact]
        public void CrossContextSingletonIsSharedAndBridgedEventsReachTheOtherContextOnce()
        {
            RootContext root = StartRoot();
            // The child is built after the root, so the root's cross-context binding and bridge
            // already exist when the child starts.
            ChildContext child = new ChildContext(new GameObject("Child").AddComponent<ContextView>());

            Shared shared = root.injectionBinder.GetInstance<Shared>();
            Assert.Same(shared, child.injectionBinder.GetInstance<Shared>());
            // Even when fetched from the child, Shared carries the root's dispatcher, because the
            // root built the singleton.
            Assert.Same(root.dispatcher, shared.dispatcher);

            int rootHeard = 0;
            int childHeard = 0;
            root.dispatcher.AddListener(TestEvent.Ping, () => rootHeard++);
            child.dispatcher.AddListener(TestEvent.Ping, () => childHeard++);
            // One dispatch from the child reaches the root through the bridge and is not echoed
            // back, so each side hears it once.
            child.dispatcher.Dispatch(TestEvent.Ping);
            Assert.Equal(1, rootHeard);
            Assert.Equal(1, childHeard);

            // Dispatching from the root also reaches the child once, which brings both counts to
            // 2.
            root.dispatcher.Dispatch(TestEvent.Ping);
            Assert.Equal(2, rootHeard);
            Assert.Equal(2, childHeard);
        }
    }
}
