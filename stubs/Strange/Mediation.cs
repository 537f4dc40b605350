// Stand-in for StrangeIoC's mediation: a View (MonoBehaviour) registers on Awake, or on Start if
// no context was ready, with the context of the nearest ContextView up its parents, else (on Start
// only, so a prefab instantiated with no parent registers once it is placed) the root context. It
// is injected, after the views below it, which register with it; each mediator bound to its type
// becomes a component on its GameObject, is given the view (by its type or ToAbstraction
// interface) and its injections, then OnRegister.
// Destroying the view runs OnRemove.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>();

        IMediationBinding ToAbstraction<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    // What the stand-in keeps on a view or mediator, in a readonly holder so that the copy made by
    // Instantiate (which copies a stand-in's other fields) starts unregistered.
    internal sealed class MediationState
    {
        public MVCSContext context;
        public IEventDispatcher dispatcher;
    }

    public class View : MonoBehaviour
    {
        internal readonly MediationState state = new MediationState();

        protected virtual void Awake()
        {
            TryRegister(false);
        }

        protected virtual void Start()
        {
            TryRegister(true);
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
            if (state.context != null)
            {
                state.context.mediation.Remove(this);
                state.context = null;
            }
        }

        // The context of the nearest ContextView up the parents (none yet if it has no context),
        // or (rootToo) the root context when there is no ContextView above.
        internal MVCSContext FindContext(bool rootToo = true)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                ContextView contextView = t.GetComponent<ContextView>();
                if (contextView != null)
                {
                    return contextView.context;
                }
            }
            return rootToo ? MVCSContext.firstContext : null;
        }

        private void TryRegister(bool rootToo)
        {
            if (state.context == null)
            {
                FindContext(rootToo)?.mediation.Register(this);
            }
        }
    }

    public class EventView : View
    {
        // Each view has its own dispatcher, made when first asked for.
        public IEventDispatcher dispatcher
        {
            get { return state.dispatcher ?? (state.dispatcher = new EventDispatcher()); }
            set { state.dispatcher = value; }
        }
    }

    public class Mediator : MonoBehaviour
    {
        internal readonly MediationState state = new MediationState();

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly Type viewType;
        internal readonly List<Type> mediators = new List<Type>();
        internal Type abstraction;

        internal MediationBinding(Type viewType)
        {
            this.viewType = viewType;
        }

        public IMediationBinding To<T>()
        {
            mediators.Add(typeof(T));
            return this;
        }

        public IMediationBinding ToAbstraction<T>()
        {
            abstraction = typeof(T);
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, List<Mediator>> mediated = new Dictionary<View, List<Mediator>>(ReferenceEqualityComparer.Instance);
        private readonly MVCSContext context;
        private readonly InjectionBinder injector;

        public MediationBinder(MVCSContext context, InjectionBinder injector)
        {
            this.context = context;
            this.injector = injector;
        }

        public IMediationBinding Bind<T>()
        {
            MediationBinding binding = new MediationBinding(typeof(T));
            bindings[typeof(T)] = binding;
            return binding;
        }

        internal void Register(View view)
        {
            view.state.context = context;
            // As StrangeIoC does, the views below a registering view (inactive ones too) are mediated
            // with it, before it, last child first.
            View[] below = view.gameObject.GetComponentsInChildren<View>(true);
            for (int i = below.Length - 1; i >= 0; i--)
            {
                if (below[i].state.context == null && below[i].FindContext() == context)
                {
                    Register(below[i]);
                }
            }
            injector.Inject(view);
            MediationBinding binding;
            if (!bindings.TryGetValue(view.GetType(), out binding))
            {
                return;
            }
            Dictionary<Type, object> viewByType = new Dictionary<Type, object> { { binding.viewType, view } };
            if (binding.abstraction != null)
            {
                viewByType[binding.abstraction] = view;
            }
            List<Mediator> list = new List<Mediator>();
            mediated[view] = list;
            foreach (Type mediatorType in binding.mediators)
            {
                Mediator mediator = Unregistered(view.gameObject, mediatorType)
                    ?? (Mediator)view.gameObject.AddComponent(mediatorType);
                injector.Inject(mediator, viewByType);
                mediator.state.context = context;
                list.Add(mediator);
                mediator.OnRegister();
            }
        }

        internal void Remove(View view)
        {
            List<Mediator> list;
            if (!mediated.Remove(view, out list))
            {
                return;
            }
            foreach (Mediator mediator in list)
            {
                mediator.OnRemove();
                mediator.state.context = null;
                UnityEngine.Object.Destroy(mediator);
            }
        }

        // A mediator copied along with its view by Instantiate is reused, not doubled.
        private static Mediator Unregistered(GameObject gameObject, Type mediatorType)
        {
            foreach (Component component in gameObject.GetComponents(mediatorType))
            {
                Mediator mediator = (Mediator)component;
                if (mediator.GetType() == mediatorType && mediator.state.context == null)
                {
                    return mediator;
                }
            }
            return null;
        }
    }
}
