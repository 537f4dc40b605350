/*
 * Loads scenes packaged in asset bundles and keeps one scene per layer. Downloads run one at a
 * time: _isBusy and _queue hold later requests back, and CheckQueue clears the flag and starts the
 * next request after each success or failure. A finished bundle replaces whatever sits on its
 * layer: Clear unloads the old scene and bundle, then Add records the new data in both maps and
 * loads the scene additively. OnPostConstruct must run before any other call because it creates
 * the maps and the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Core.Manager.Scene
{
    public class SceneModel : ISceneModel
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>
        /// Both maps hold the same LoadData objects, and Add and Clear update them together, so a
        /// path appears in _pathDataMap only while its data occupies a layer.
        /// </summary>
        private Dictionary<SceneLayer, LoadData> _layerDataMap;
        private Dictionary<string, LoadData> _pathDataMap;
        private bool _isBusy;
        private Queue<LoadData> _queue;

        [PostConstruct]
        public void OnPostConstruct()
        {
            _layerDataMap = new Dictionary<SceneLayer, LoadData>();
            _pathDataMap = new Dictionary<string, LoadData>();
            _queue = new Queue<LoadData>();
        }

        public bool LoadScene(string name, SceneLayer layer, bool reload)
        {
            LoadData data = new LoadData
            {
                Layer = layer,
                Name = name,
                Path = Utility.GetAssetBundlePath(name)
            };

            if (_pathDataMap.ContainsKey(data.Path))
            {
                LoadData existData = _pathDataMap[data.Path];
                // A reload happens only when the loaded copy is on the requested layer and reload
                // is true; the same bundle path requested on a different layer returns false.
                if (existData.Layer == layer && reload)
                {
                    // Reload
                    ReloadLayer(layer);
                }
                else
                {
                    Debug.LogWarning("Already loaded.");
                    return false;
                }
            }
            else if (_isBusy == false)
            {
                LoadBundleInner(data);
            }
            else
            {
                _queue.Enqueue(data);
            }

            // True means reloaded, started or queued, not that the scene has finished loading.
            return true;
        }

        public bool LoadScene(string name, SceneLayer layer)
        {
            return LoadScene(name, layer, false);
        }

        public void ReloadLayer(SceneLayer layer)
        {
            if (!_layerDataMap.ContainsKey(layer)) return;
            LoadData data = _layerDataMap[layer];
            SceneManager.UnloadSceneAsync(data.SceneName);
            // Both calls are asynchronous and start in the same frame, and the asset bundle stays
            // loaded throughout.
            SceneManager.LoadSceneAsync(data.SceneName, LoadSceneMode.Additive);
        }

        private void LoadBundleInner(LoadData data)
        {
            // The coroutine runs on the ContextView component of the injected contextView.
            MonoBehaviour mono = contextView.GetComponent<ContextView>();
            _isBusy = true;
            try
            {
                mono.StartCoroutine(LoadBundleWithUwr(data));
            }
            catch (Exception e)
            {
                Debug.LogWarning(data.Name + " scene loading problem. " + e.Message);
                // Clearing the busy flag here keeps one failed start from stalling every queued
                // request.
                CheckQueue();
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

        private IEnumerator LoadBundleWithUwr(LoadData data)
        {
            while (!Caching.ready)
            {
                yield return null;
            }

            using (UnityWebRequest www = new UnityWebRequest(data.Path))
            {
                // A CRC of 0 tells Unity to skip the checksum check on the downloaded bundle.
                DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle(www.url, 0);
                www.downloadHandler = handler;
                yield return www.SendWebRequest();
                if (www.error != null)
                {
                    Debug.LogWarning(data.Name + " scene loading problem. " + www.error);
                    // A failed download also advances the queue, and nothing is added to the maps.
                    CheckQueue();
                    yield break;
                }
                data.Bundle = handler.assetBundle;
                OnLoadCompleted(data);
            }
        }

        private void OnLoadCompleted(LoadData data)
        {
            // The next download starts before this bundle's scene is added, so the two can
            // overlap.
            CheckQueue();
            LoadSceneInner(data);
        }

        private void LoadSceneInner(LoadData data)
        {
            // Check existing data
            Clear(data.Layer);

            // Add new data
            Add(data);
        }

        private void Add(LoadData data)
        {
            _layerDataMap.Add(data.Layer, data);
            _pathDataMap.Add(data.Path, data);

            // The scene name is the bundle name with its first letter upper-cased, e.g. "menu"
            // becomes "Menu".
            data.SceneName = FirstLetterToUpper(data.Name);
            SceneManager.LoadSceneAsync(data.SceneName, LoadSceneMode.Additive);
        }

        public void Clear(SceneLayer layer)
        {
            // An empty layer makes this a no-op, so the first load into a layer clears nothing.
            if (!_layerDataMap.ContainsKey(layer)) return;
            LoadData data = _layerDataMap[layer];

            _layerDataMap.Remove(layer);
            _pathDataMap.Remove(data.Path);

            // Unload scene
            SceneManager.UnloadSceneAsync(data.SceneName);

            // Unload bundle
            data.Bundle.Unload(true);
            // Unload(true) above also destroys any objects that were loaded from the bundle.
            data.Dispose();
        }

        public void ClearLayers(SceneLayer[] layers)
        {
            foreach (SceneLayer layer in layers)
            {
                Clear(layer);
            }
        }

        private string FirstLetterToUpper(string str)
        {
            if (str == null)
                return null;

            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            // A single character is upper-cased ("a" becomes "A"), and an empty string returns
            // empty.
            return str.ToUpper();
        }
    }
}
