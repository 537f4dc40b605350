/*
 * Drops collectibles from a parachute or at a given transform. CreateCollectibleForParachute adds
 * the item count to a running total and writes that total back into the data. It then hands the
 * data to the parachute view and lowers the parachute in a straight line to height 9 over ten
 * seconds while it swings. Ground spawns one bought collectible per counted item at the parachute,
 * taking each off the total, then hides the parachute. CollectItemData carries the type, id, count
 * and transform.
 */
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public class CollectibleManager : EventView
    {
        public GameObject Parachute;
        public GameObject ParachuteModel;
        public GameObject CollectiblePrefab;

        private float _parachuteSwinging = 0.0f;
        private int _collectCount = 0;


        [UsedImplicitly]
        protected override void Start()
        {
            // The swing target is the starting tilt mirrored: a tilt of 10 gives -10, and the
            // parachute rocks between the two.
            _parachuteSwinging = Parachute.transform.localEulerAngles.z * -1.0f;
            _collectCount = 0;
        }

        public void CreateCollectibleForParachute(Vector3 target, CollectItemData data)
        {
            // Totals carry over: with 3 items still falling and 2 more sent, the new drop carries
            // 5, since ResetParachute hides the earlier parachute.
            _collectCount += data.Count;
            data.Count = _collectCount;
            ResetParachute();

            Parachute.SetActive(true);
            Parachute.transform.position = target;

            ParachuteModel.GetComponent<ParachuteView>().CollectItemData = data;

            Parachute.transform.DOMove(new Vector3(target.x, 9, target.z), 10).SetEase(Ease.Linear);

            SwingParachute();
        }

        public void CreateCollectibleForEnemy(CollectItemData data)
        {
            // Created at the transform, then moved under this manager, so it stays where it
            // dropped instead of following the transform.
            GameObject collectible = Instantiate(CollectiblePrefab, data.Transform);
            collectible.transform.SetParent(transform);
            collectible.transform.position = data.Transform.position;

            Collectible comp = collectible.GetComponent<Collectible>();
            comp.Type = data.Type;
            comp.Id = data.Id;
            comp.UpdateModel();

        }

        public void SwingParachute()
        {
            Parachute.transform.DORotate(new Vector3(0.0f, 0, _parachuteSwinging), 1.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }

        public void ResetParachute()
        {
            // Stops both the fall and the endless swing before the tilt is restored.
            Parachute.transform.DOKill();
            Parachute.transform.eulerAngles = new Vector3(0.0f, 0.0f, _parachuteSwinging * -1.0f);
            ParachuteModel.SetActive(true);
            Parachute.SetActive(false);
        }

        public void Ground(CollectItemData data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                _collectCount--;
                GameObject collectible = Instantiate(CollectiblePrefab, Parachute.transform);
                collectible.transform.SetParent(transform);
                collectible.GetComponent<Collectible>().Type = data.Type;
                // Items brought to the ground by the parachute are flagged as bought; enemy drops
                // are not.
                collectible.GetComponent<Collectible>().Bought = true;
                collectible.transform.localPosition = Parachute.transform.localPosition;
            }

            ResetParachute();
        }
    }

    public class CollectItemData
    {
        public Transform Transform;
        public CollectibleType Type;
        public int Count;
        public string Id;
    }
}
