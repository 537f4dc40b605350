// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0>, which
// keep a list of runtime listeners and call them in the order they were added. As in Unity, a copy
// made by Instantiate starts with no runtime listeners (they are kept outside the event's fields).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> listenersOf = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        private List<Delegate> listeners
        {
            get { return listenersOf.GetValue(this, _ => new List<Delegate>()); }
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            listeners.Remove(call);
        }

        // A copy, so listeners may add or remove listeners while the event runs.
        protected Delegate[] CurrentListeners()
        {
            return listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in CurrentListeners())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in CurrentListeners())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
