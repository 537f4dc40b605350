using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Core.Manager.Bundle
{
    /// <summary>
    /// Keeps one loaded asset bundle per layer. Downloads run one at a time, and requests made
    /// meanwhile wait in _queue. Each request ends with BundleEvent.Loaded or BundleEvent.Error on
    /// the context dispatcher, carrying the request's BundleLoadData.
    /// </summary>
    public class BundleModel : IBundleModel
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private Dictionary<BundleLayer, BundleLoadData> _layerDataMap;
        private Dictionary<string, BundleLoadData> _pathDataMap;
        private bool _isBusy;
        private Queue<BundleLoadData> _queue;

        [PostConstruct]
        public void OnPostConstruct()
        {
            _layerDataMap = new Dictionary<BundleLayer, BundleLoadData>();
            _pathDataMap = new Dictionary<string, BundleLoadData>();
            _queue = new Queue<BundleLoadData>();
        }

        public void LoadBundle(string name, BundleLayer layer, bool load = false)
        {
            BundleLoadData data = new BundleLoadData
            {
                Name = name,
                Layer = layer,
                Path = Utility.GetAssetBundlePath(name),
                Load = load
            };

            if (_isBusy == false)
            {
                LoadBundleInner(data);
            }
            else
            {
                // While a download runs, requests wait here and start in order as each one
                // finishes or fails.
                _queue.Enqueue(data);
            }
        }

        private void LoadBundleInner(BundleLoadData data)
        {
            // Unity holds only one copy of a bundle, so a bundle still loaded, on whatever layer,
            // is unloaded before it is downloaded again.
            if (_pathDataMap.ContainsKey(data.Path))
            {
                Clear(_pathDataMap[data.Path].Layer);
            }

            MonoBehaviour mono = contextView.GetComponent<ContextView>();
            // Set before starting so that calls made meanwhile are queued. The catch releases it
            // so the queue keeps moving.
            _isBusy = true;
            try
            {
                mono.StartCoroutine(LoadBundleWithUwr(data));
            }
            catch (Exception e)
            {
                Debug.LogWarning(data.Name + " bundle loading problem. " + e.Message);
                OnLoadFailed(data);
            }
        }

        private void CheckQueue()
        {
            _isBusy = false;
            if (_queue.Count > 0)
            {
                LoadBundleInner(_queue.Dequeue());
            }
        }

        private IEnumerator LoadBundleWithUwr(BundleLoadData data)
        {
            while (!Caching.ready)
            {
                yield return null;
            }

            using (UnityWebRequest www = new UnityWebRequest(data.Path))
            {
                // A CRC of 0 skips the checksum check.
                DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle(www.url, 0);
                www.downloadHandler = handler;
                yield return www.SendWebRequest();
                // A failed download is never added to the maps, and the next queued request
                // starts.
                if (www.error != null)
                {
                    Debug.LogWarning(data.Name + " bundle loading problem. " + www.error);
                    OnLoadFailed(data);
                    yield break;
                }
                data.Bundle = handler.assetBundle;
                OnLoadCompleted(data);
            }
        }

        private void OnLoadFailed(BundleLoadData data)
        {
            CheckQueue();
            dispatcher.Dispatch(BundleEvent.Error, data);
        }

        /// <summary>
        /// The layer's previous bundle is unloaded first, so Add never meets an existing layer key.
        /// </summary>
        private void OnLoadCompleted(BundleLoadData data)
        {
            // The next queued download starts before this bundle is added.
            CheckQueue();

            Clear(data.Layer);
            Add(data);

            dispatcher.Dispatch(BundleEvent.Loaded, data);
        }

        private void Add(BundleLoadData data)
        {
            _layerDataMap.Add(data.Layer, data);
            _pathDataMap.Add(data.Path, data);

            if (data.Load)
            {
                data.Bundle.LoadAllAssets();
            }
        }

        /// <summary>
        /// clearAll also destroys the assets already loaded from the bundle, as AssetBundle.Unload
        /// does.
        /// </summary>
        public void Clear(BundleLayer layer, bool clearAll = true)
        {
            if (!_layerDataMap.ContainsKey(layer)) return;
            BundleLoadData data = _layerDataMap[layer];

            _layerDataMap.Remove(layer);
            _pathDataMap.Remove(data.Path);

            data.Bundle.Unload(clearAll);
            data.Dispose();
        }

        public void ClearLayers(BundleLayer[] layers)
        {
            foreach (BundleLayer layer in layers)
            {
                Clear(layer);
            }
        }
    }
}
