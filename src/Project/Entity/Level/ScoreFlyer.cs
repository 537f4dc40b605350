/*
 * Keeps a static pool of floating score labels. Pool must run before either Get overload, because
 * it creates the queue. Pool fills the queue with copies of the Resources prefab parked under
 * PoolableManager and finds the level camera. Get dequeues a label and Wake shows it above the
 * origin; the label fades, rises for two seconds, and then Remove returns it to the queue. While
 * active, Update turns each label toward the level camera.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    public class ScoreFlyer : MonoBehaviour
    {
        /// <summary>
        /// Null when the scene has no PoolableManager; pooled labels are then parented to nothing,
        /// so their parked position is in world space.
        /// </summary>
        private static Transform _poolableManager;
        /// <summary>
        /// Parking spot (1000,1000,1000) that keeps idle labels out of view.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000;

        private const string PoolName = "ScoreFlyer";
        /// <summary>
        /// Shared first-in, first-out store for all flyers; Pool replaces it, so labels handed out
        /// earlier are queued into the new one when they return.
        /// </summary>
        private static Queue<GameObject> _pool;
        private static Camera _levelCamera;
        private bool _active;

        public TextMeshPro Text;

        public static void Pool(int count)
        {
            var poolableManager = GameObject.Find("PoolableManager");
            if (poolableManager != null)
            {
                _poolableManager = poolableManager.transform;
            }
            else
            {
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");
            }

            _pool = new Queue<GameObject>();
            for (var i = 0; i < count; i++)
            {
                var prefab = Resources.Load<GameObject>("Poolable/ScoreFlyer");
                var instance = Instantiate(prefab);
                instance.name = PoolName;
                instance.transform.SetParent(_poolableManager);
                instance.transform.localPosition = SleepPosition;
                instance.transform.localEulerAngles = Vector3.zero;
                instance.transform.localScale = Vector3.one;
                _pool.Enqueue(instance);
            }

            // Takes the first camera whose parent is named "LevelCamera"; if none matches, the
            // field keeps its previous value.
            foreach (var c in Camera.allCameras)
            {
                // The level camera is the one whose parent is named "LevelCamera"; a camera with
                // no parent is skipped.
                if (c.transform.parent == null || c.transform.parent.gameObject.name != "LevelCamera") continue;
                _levelCamera = c;
                break;
            }
        }

        public static GameObject Get(Transform origin, int score)
        {
            // An empty pool logs a warning and returns null, so callers must handle null.
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key ScoreFlyer. Increase pool count.");
                return null;
            }
            var gameObject = _pool.Dequeue();
            gameObject.GetComponent<ScoreFlyer>().Wake(origin, score);
            return gameObject;
        }

        public static GameObject Get(Transform origin, string txt)
        {
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key ScoreFlyer. Increase pool count.");
                return null;
            }
            var gameObject = _pool.Dequeue();
            gameObject.GetComponent<ScoreFlyer>().Wake(origin, txt);
            return gameObject;
        }

        public static void Return(GameObject used)
        {
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        private void Update()
        {
            if (!_active) return;
            transform.LookAt(_levelCamera.transform.position);
        }

        private void Remove()
        {
            _active = false;
            Return(gameObject);
        }

        public void Wake(Transform origin, int score)
        {
            // Zero falls into the else branch. Example: 5 shows "+5" in green; -3 or 0 shows "-3"
            // or "0" in red.
            if (score > 0)
            {
                Text.text = "+" + score;
                // Assigning a full color also resets the alpha that the previous fade left at zero
                // on a reused label.
                Text.color = Color.green;
            }
            else
            {
                Text.text = score.ToString();
                Text.color = Color.red;
            }
            var originPosition = origin.position;
            originPosition.y += 4f;
            transform.position = originPosition;
            // Detached from the pool parent so the rise happens in world space.
            transform.SetParent(null);
            _active = true;
            Text.DOFade(0, 1).SetDelay(1);
            // The fade starts after one second and lasts one, so it ends with the two-second rise,
            // and the label is fully transparent when Remove returns it.
            transform.DOMoveY(transform.position.y + 4, 2).OnComplete(Remove);
        }
        
        public void Wake(Transform origin, string txt)
        {
            // A string label is always prefixed with "+" and shown green.
            Text.text = "+" + txt;
            Text.color = Color.green;
            var originPosition = origin.position;
            originPosition.y += 4f;
            transform.position = originPosition;
            transform.SetParent(null);
            _active = true;
            Text.DOFade(0, 1).SetDelay(1);
            transform.DOMoveY(transform.position.y + 4, 2).OnComplete(Remove);
        }
    }
}
