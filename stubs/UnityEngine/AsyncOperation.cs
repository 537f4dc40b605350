// Stand-in for UnityEngine.AsyncOperation and ResourceRequest: work that completes on a later
// frame of the engine loop (Engine.Step), then raises `completed`; coroutines can yield it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private Action work;
        private int startFrame;
        private Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        // A handler added after completion runs at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    completedHandlers += value;
                }
            }
            remove { completedHandlers -= value; }
        }

        // Queues the operation: `work` runs when it completes, on a frame after this one.
        internal void Begin(Action work)
        {
            this.work = work;
            startFrame = Time.frameCount;
            pending.Add(this);
        }

        internal static void CompleteReady()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                if (Time.frameCount <= op.startFrame || !pending.Contains(op))
                {
                    continue;
                }
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    continue;
                }
                pending.Remove(op);
                op.Complete();
            }
        }

        internal void Complete()
        {
            try
            {
                work?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            if (handlers == null)
            {
                return;
            }
            foreach (Action<AsyncOperation> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearAll()
        {
            pending.Clear();
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal string path;
        internal Type type;
        private Object loaded;
        private bool hasLoaded;

        // Read before completion, it loads at once (as Unity does).
        public Object asset
        {
            get
            {
                if (!hasLoaded)
                {
                    hasLoaded = true;
                    loaded = Resources.Load(path, type);
                }
                return loaded;
            }
        }

        internal void LoadNow()
        {
            Object unused = asset;
        }
    }
}
