/*
 * Keeps a static queue of speech-bubble objects. Pool must run first: it creates the queue, loads
 * the prefab count times, parks each copy under PoolableManager at a far-off position and finds
 * the level camera. Get dequeues a bubble and wakes it above a transform, where it scales up and
 * turns toward the camera every frame. A timer then re-parents it to the pool and requeues it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class Bubble : MonoBehaviour
    {
        /// <summary>
        /// Added as a local offset of 1000 on each axis, this keeps idle bubbles far from the play
        /// area.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000;
        private static Transform _poolableManager;
        private const string PoolName = "Bubble";
        private static Queue<GameObject> _pool;
        private static Camera _levelCamera;
        private Transform target;
        private bool _active;

        public TextMeshPro Text;

        public static void Pool(int count)
        {
            var poolmanager = GameObject.Find("PoolableManager");

            if (poolmanager != null)
                _poolableManager = poolmanager.transform;
            else
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");

            _pool = new Queue<GameObject>();
            for (int i = 0; i < count; ++i)
            {
                var prefab = Resources.Load<GameObject>("Poolable/Bubble");
                var instance = Instantiate(prefab);

                instance.name = PoolName;

                instance.transform.SetParent(_poolableManager);
                instance.transform.localPosition = SleepPosition;
                instance.transform.localEulerAngles = Vector3.zero;
                instance.transform.localScale = Vector3.one;

                _pool.Enqueue(instance);
            }

            // The level camera is the first camera whose parent is named LevelCamera. If none
            // exists, _levelCamera stays unset.
            foreach (var item in Camera.allCameras)
            {
                if (item.transform.parent != null && item.transform.parent.gameObject.name == "LevelCamera")
                {
                    _levelCamera = item;
                    break;
                }
            }
        }

        public static GameObject Get(Transform origin, string txt, float time = 1, float scaleFactor = 1)
        {
            // there is no spare objects
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key Bubble. Increase pool count.");
                return null;
            }

            var instance = _pool.Dequeue();
            instance.GetComponent<Bubble>().Wake(origin, txt,time, scaleFactor);
            return instance;
        }

        public static void Return(GameObject used)
        {
            // Re-parenting to the manager detaches the bubble from the character it followed, and
            // its transform is reset for the next Wake.
            used.transform.SetParent(_poolableManager);

            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;

            _pool.Enqueue(used);
        }

        private void Update()
        {
            if (!_active)
            {
                return;
            }

            transform.LookAt(_levelCamera.transform.position);
        }

        private void Remove()
        {
            _active = false;
            Return(gameObject);
        }

        private void Wake(Transform origin,string txt,float time,float scaleFactor)
        {
            Text.text = txt;

            var pos = origin.position;
            pos.y += 3f;

            // The bubble starts at zero scale and grows over one second with an OutBack overshoot;
            // a scaleFactor of 3 ends at (3,3,3).
            transform.localScale = Vector3.zero;
            transform.SetParent(origin);
            transform.position = pos;
            _active = true;
            transform.DOScale(Vector3.one * scaleFactor, 1).SetEase(Ease.OutBack);
            StartCoroutine(RemoveTimer(time));
        }

        IEnumerator RemoveTimer(float time)
        {
            yield return new WaitForSeconds(time);
            // Clearing _active stops Update from turning the bubble toward the camera while it
            // sits in the pool.
            _active = false;
            Return(gameObject);
        }
    }
}
