// Stand-in for UnityEngine.AsyncOperation and ResourceRequest: work that completes on a later
// frame of the engine loop (Engine.Step); coroutines can yield it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private Action work;
        private int startFrame;

        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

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
