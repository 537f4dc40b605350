/*
 * Builds the player's squad once, when CreateTeam is dispatched with a non-empty assigned list.
 * Each assigned trooper gets an instance of the view's template, scattered around this spawner. It
 * is then given its abilities, weapon, suit for the current level, head model and data. Afterwards
 * the team count is stored, the captain is moved to the spawner's centre and TeamCreated is
 * dispatched. The listener is removed before building starts, so this mediator builds at most one
 * team; OnRemove removes it as well.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class TrooperSpawnerMediator : EventMediator
    {
        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public TrooperSpawner view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.CreateTeam, CreateTeam);
        }

        private void CreateTeam()
        {
            // An empty assigned list leaves the listener registered, so a later CreateTeam can
            // still build the team.
            if (teamModel.AssignedList.Count == 0)
            {
                Debug.LogWarning("Mission Trooper List is empty.");
                return;
            }

            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);

            for (int i = 0; i < teamModel.AssignedList.Count; i++)
            {
                AssignedTrooperVo item = teamModel.AssignedList[i];
                GameObject charObject = Object.Instantiate(view.TrooperTemplate);
                Trooper trooper = charObject.GetComponent<Trooper>();

                // The instance is stored on the assigned vo, tying the team model's entry to its
                // scene object.
                item.TrooperObject = charObject;

                charObject.transform.localScale = Vector3.one * 1.2f;

                // Directions split the circle by integer division: with 3 troopers the steps are
                // 120 degrees (0, 120, 240); with 7 they are 51 degrees, so the last one sits at
                // 306.
                Vector3 direction = Quaternion.AngleAxis(((360 / teamModel.AssignedList.Count) * i), Vector3.up) * Vector3.forward;
                // Each trooper lands a random 0.5 to 3.5 units out along its direction.
                Vector3 spawnOffset = direction * Random.Range(0.5f, 3.5f);

                // Armor is filled from the Health skill value and MetaRange from Range; the other
                // fields take the skill of the same name.
                trooper.SetAbility(new AbilityVo
                {
                    Armor = item.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Health),
                    Attack = item.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Attack),
                    MetaRange = item.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Range),
                    Speed = item.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Speed),
                    Accuracy = item.PlayerTrooper.GetSkillValue(Enums.SkillValueType.Accuracy),
                });
                trooper.Locate(transform, transform.position + spawnOffset);
                trooper.SetWeapon(inventoryModel.GetById(item.PlayerTrooper.WeaponInventoryId));
                trooper.SetSuit(trooperModel.GetSuitData(missionModel.CurrentLevel.SuitStyle));
                trooper.SetHead(item.PlayerTrooper.Trooper.Asset.HeadModel);
                trooper.SetVo(item);
            }

            gameModel.TeamCount = teamModel.AssignedList.Count;
            // The captain must be set by now; it is placed on the spawner's exact position rather
            // than at its random offset.
            teamModel.Captain.GetComponent<Trooper>().Locate(transform, transform.position);

            // The captain icon appears only when there is more than one trooper.
            if (gameModel.TeamCount > 1)
            {
                teamModel.Captain.GetComponentInChildren<CaptainIconView>().Show();
            }

            dispatcher.Dispatch(TrooperEvent.TeamCreated);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, CreateTeam);
        }
    }
}
