/*
 * Shows one trooper in a team slot with body, head and weapon meshes. Setting Vo dispatches
 * OnChangeTrooper, and the mediator answers with SetWeapon, SetSuit and SetHead. The first SetSuit
 * starts an idle loop that sets a random Animator State every 5 to 12 s and plays the base state
 * from a random point; later calls fire Greet instead. Empty stops that loop and blackens the body
 * and head.
 */
using System.Collections;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperView : EventView
    {
        public SkinnedMeshRenderer BodyModel;
        public MeshFilter HeadModel;
        public MeshFilter WeaponModel;

        private PlayerTrooperVo _vo;
        public PlayerTrooperVo Vo
        {
            get { return _vo; }
            set
            {
                _vo = value;
                OnChangeTrooper(_vo);
            }
        }

        private void OnChangeTrooper(PlayerTrooperVo vo)
        {
            dispatcher.Dispatch(TeamTrooperEvent.OnChangeTrooper, vo);
        }

        public void SetWeapon(InventoryVo weapon)
        {
            WeaponModel.sharedMesh = weapon.Item.Asset.Model;
        }

        public void SetSuit(TrooperSuitVo trooperSuitVo)
        {
            BodyModel.sharedMesh = trooperSuitVo.Model;
            BodyModel.sharedMaterial = trooperSuitVo.Material;
            // Renderer.materials yields this renderer's own material instances, so the white tint
            // changes only this slot; Empty tints them black.
            foreach (Material material in BodyModel.materials)
            {
                material.color = Color.white;
            }
            // _coroutine also serves as a flag: null means no idle loop is running yet.
            if (_coroutine == null)
            {
                _coroutine = this.StartCoroutine(Animate());
                GetComponentInChildren<Animator>().Play(0, -1, Random.value);
            }
            else
            {
                GetComponentInChildren<Animator>().SetTrigger("Greet");
            }
        }

        private IEnumerator Animate()
        {
            // Float Random.Range includes both bounds, while the int overload excludes its upper
            // bound, so State is 1 to 4.
            yield return new WaitForSeconds(Random.Range(5F, 12F));
            GetComponentInChildren<Animator>().SetInteger("State", Random.Range(1, 5));
            // Each round starts a new coroutine, and _coroutine follows it, so Clear stops the
            // round that is waiting.
            _coroutine = StartCoroutine(Animate());
        }

        public void SetHead(Mesh assetHeadModel)
        {
            HeadModel.sharedMesh = assetHeadModel;
            foreach (Material material in HeadModel.gameObject.GetComponent<MeshRenderer>().materials)
            {
                material.color = Color.white;
            }
        }

        public void Empty()
        {
            Clear();
            WeaponModel.sharedMesh = null;
            foreach (Material material in BodyModel.materials)
            {
                material.color = Color.black;
            }
            foreach (Material material in HeadModel.gameObject.GetComponent<MeshRenderer>().materials)
            {
                material.color = Color.black;
            }
        }

        private Coroutine _coroutine;

        public void Clear()
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
    }
}
