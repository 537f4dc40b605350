// Stand-in for StrangeIoC's event dispatcher: listeners keyed by any object (the game uses enum
// values and strings), called with the event (EventCallback) or without it (EmptyCallback).
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);

        void Dispatch(object eventType, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EventCallback(IEvent payload);

    public delegate void EmptyCallback();

    /// <summary>
    /// IEvent here has only type and data; StrangeIoC's IEvent also carries a target.
    /// </summary>
    public interface IEvent
    {
        object type { get; set; }

        object data { get; set; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, EventCallback callback);

        void AddListener(object evt, EmptyCallback callback);

        void RemoveListener(object evt, EventCallback callback);

        void RemoveListener(object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    public class DispatchedEvent : IEvent
    {
        public DispatchedEvent(object type, object data)
        {
            this.type = type;
            this.data = data;
        }

        public object type { get; set; }

        public object data { get; set; }
    }

    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();

        public void AddListener(object evt, EventCallback callback)
        {
            Add(evt, callback);
        }

        public void AddListener(object evt, EmptyCallback callback)
        {
            Add(evt, callback);
        }

        public void RemoveListener(object evt, EventCallback callback)
        {
            Remove(evt, callback);
        }

        public void RemoveListener(object evt, EmptyCallback callback)
        {
            Remove(evt, callback);
        }

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        /// <summary>
        /// This stub always wraps the data in a new DispatchedEvent. StrangeIoC passes an IEvent
        /// given as data to the listeners as it is.
        /// </summary>
        public virtual void Dispatch(object eventType, object data)
        {
            Notify(new DispatchedEvent(eventType, data));
        }

        // Calls the listeners present when the event was sent; one removed meanwhile is skipped.
        protected internal void Notify(IEvent evt)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt.type, out list))
            {
                return;
            }
            foreach (Delegate callback in list.ToArray())
            {
                if (!list.Contains(callback))
                {
                    continue;
                }
                if (callback is EventCallback withEvent)
                {
                    withEvent(evt);
                }
                else
                {
                    ((EmptyCallback)callback)();
                }
            }
        }

        private void Add(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                list = new List<Delegate>();
                listeners[evt] = list;
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }

        private void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list))
            {
                list.Remove(callback);
            }
        }
    }
}
