// Stand-in for StrangeIoC's MVCS context: owns the injection, command and mediation binders and
// the context dispatcher. The first context made is the root; later ones share its cross-context
// bindings and its bridge, which relays the events bound on it to every other live context
// (never back to the sender). Started, a context maps its bindings, registers the views already
// under its context view, then dispatches ContextEvent.START.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextEvent
    {
        START
    }

    // Names of the values every context binds: its view's GameObject and its dispatcher.
    public enum ContextKeys
    {
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER
    }

    [Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
        MANUAL_MAPPING = 1,
        MANUAL_LAUNCH = 2
    }
}

namespace strange.extensions.context.impl
{
    // The MonoBehaviour hosting a context; destroying it removes the context.
    public class ContextView : MonoBehaviour
    {
        public MVCSContext context;

        protected virtual void OnDestroy()
        {
            context?.Remove();
        }
    }

    // The keys relayed between contexts.
    public class CrossContextBridge
    {
        private readonly HashSet<object> keys = new HashSet<object>();

        public void Bind(object key)
        {
            keys.Add(key);
        }

        internal bool Relays(object key)
        {
            return keys.Contains(key);
        }
    }

    public class MVCSContext
    {
        public static MVCSContext firstContext;

        private readonly MVCSContext root;
        private readonly List<MVCSContext> liveContexts = new List<MVCSContext>();
        private readonly CrossContextBridge bridge;
        private readonly InjectionBinder injector;
        private readonly CommandBinder commands;
        internal readonly MediationBinder mediation;
        private readonly ContextDispatcher contextDispatcher;

        static MVCSContext()
        {
            Engine.Resetting += () => firstContext = null;
        }

        public MVCSContext(MonoBehaviour view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags)
        {
            contextView = view;
            if (view is ContextView host)
            {
                host.context = this;
            }
            if (firstContext == null)
            {
                firstContext = this;
            }
            root = firstContext;
            root.liveContexts.Add(this);
            bridge = root == this ? new CrossContextBridge() : root.bridge;
            injector = new InjectionBinder(root == this ? null : root.injector);
            commands = new CommandBinder(injector);
            mediation = new MediationBinder(this, injector);
            contextDispatcher = new ContextDispatcher(this);
            injector.Bind<GameObject>().ToValue(view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            injector.Bind<IEventDispatcher>().ToValue(contextDispatcher).ToName(ContextKeys.CONTEXT_DISPATCHER);
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0)
            {
                Start();
                if ((flags & ContextStartupFlags.MANUAL_LAUNCH) == 0)
                {
                    Launch();
                }
            }
        }

        public MonoBehaviour contextView { get; }

        public IInjectionBinder injectionBinder
        {
            get { return injector; }
        }

        public ICommandBinder commandBinder
        {
            get { return commands; }
        }

        public IMediationBinder mediationBinder
        {
            get { return mediation; }
        }

        public CrossContextBridge crossContextBridge
        {
            get { return bridge; }
        }

        public IEventDispatcher dispatcher
        {
            get { return contextDispatcher; }
        }

        // Maps the bindings and registers the views already under the context view.
        public virtual MVCSContext Start()
        {
            mapBindings();
            postBindings();
            return this;
        }

        public virtual void Launch()
        {
            contextDispatcher.Dispatch(ContextEvent.START);
        }

        protected virtual void mapBindings()
        {
        }

        // Views under the context view that have not registered yet (they wake after it) are
        // registered now, so their mediators hear START.
        protected virtual void postBindings()
        {
            foreach (View view in contextView.gameObject.GetComponentsInChildren<View>())
            {
                if (view.state.context == null && view.FindContext() == this)
                {
                    mediation.Register(view);
                }
            }
        }

        // Stops relaying to this context; removing the root frees the place for a new one.
        public virtual void Remove()
        {
            root.liveContexts.Remove(this);
            if (firstContext == this)
            {
                firstContext = null;
            }
        }

        // Runs the event's commands, then its listeners.
        private void Receive(IEvent evt)
        {
            commands.Trigger(evt);
            contextDispatcher.Notify(evt);
        }

        private sealed class ContextDispatcher : EventDispatcher
        {
            private readonly MVCSContext owner;

            public ContextDispatcher(MVCSContext owner)
            {
                this.owner = owner;
            }

            public override void Dispatch(object eventType, object data)
            {
                IEvent evt = new DispatchedEvent(eventType, data);
                owner.Receive(evt);
                if (!owner.bridge.Relays(eventType))
                {
                    return;
                }
                foreach (MVCSContext other in owner.root.liveContexts.ToArray())
                {
                    if (other != owner)
                    {
                        other.Receive(evt);
                    }
                }
            }
        }
    }
}
