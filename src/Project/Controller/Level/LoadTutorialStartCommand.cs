/*
 * Sets up the tutorial apart from saved progress: it shows the loading screen, reloads the
 * trooper, item and player models, and then builds a fixed level, a fixed four-member team with
 * preset skills and weapons, and a result entry for that level. All of it runs synchronously in
 * Execute, so the command ends when Execute returns. The models have to be loaded before the team
 * and inventory steps, which look troopers and items up by key.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Service.Tracking;

using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadTutorialStartCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // Removes the binding for SystemEvent.InitGame, so later InitGame events no longer run
            // the command that was bound to it.
            commandBinder.Unbind(SystemEvent.InitGame);

            dispatcher.Dispatch(Core.Manager.Screen.ScreenEvent.ChangeScreen, "LoadingScreen");

            trooperModel.Reset();
            trooperModel.Load();

            itemModel.Reset();
            itemModel.Load();

            playerModel.Reset();
            playerModel.Load();

            // A hand-built level with id 1000 that becomes the current level; its Environment,
            // TerrainKey and SuitStyle are the values the bundle-loading commands read.
            missionModel.CurrentLevel = new LevelVo
            {
                Cost = new CurrencyVo(),
                Environment = EnvironmentType.RuralAreas,
                Id = 1000,
                MaxTrooper = 5,
                TerrainKey = "terrain1",
                SuitStyle = SuitStyle.Combat,
                QuestList = new QuestVo[]
                {
                    new QuestVo
                    {
                        // Five compulsory quests, ordered 1 to 5 by Order: Destroy, Collect,
                        // Clear, Rescue, GoTo.
                        Type = QuestType.Destroy,
                        IsCompulsory = true,
                        Order = 1
                    },
                    new QuestVo
                    {
                        Type = QuestType.Collect,
                        IsCompulsory = true,
                        Order = 2
                    },
                    new QuestVo
                    {
                        Type = QuestType.Clear,
                        IsCompulsory = true,
                        Order = 3
                    },
                    new QuestVo
                    {
                        Type = QuestType.Rescue,
                        IsCompulsory = true,
                        Order = 4
                    },
                    new QuestVo
                    {
                        Type = QuestType.GoTo,
                        IsCompulsory = true,
                        Order = 5
                    }
                }
            };

            // Trooper keys looked up in trooperModel; each one is added to the team and then
            // assigned.
            var team = new List<string> { "char07", "char03", "char04", "char05" };

            foreach (var key in team)
            {
                teamModel.Add(trooperModel.GetByKey(key));
                teamModel.Assign(key);

                // Every member gets 3 Speed upgrades and 8 each of Accuracy, Attack, Range and
                // Health, all applied through teamModel.GetByKey.
                for (int i = 0; i < 3; i++)
                {
                    teamModel.GetByKey(key).UpgradeSkillLevel(SkillValueType.Speed);
                }

                for (int i = 0; i < 8; i++)
                {
                    teamModel.GetByKey(key).UpgradeSkillLevel(SkillValueType.Accuracy);
                    teamModel.GetByKey(key).UpgradeSkillLevel(SkillValueType.Attack);
                    teamModel.GetByKey(key).UpgradeSkillLevel(SkillValueType.Range);
                    teamModel.GetByKey(key).UpgradeSkillLevel(SkillValueType.Health);
                }
            }

            // Each trooper gets the weapon added for it here, not the first one of that key the
            // inventory already holds.
            var m16First = inventoryModel.Add(itemModel.GetByKey("m16"), 0);
            // Each Add is passed 0, and its return value is kept as the inventory id that the
            // trooper's WeaponInventoryId is set to below.
            var m16Second = inventoryModel.Add(itemModel.GetByKey("m16"), 0);
            var m60 = inventoryModel.Add(itemModel.GetByKey("m60"), 0);
            var m110 = inventoryModel.Add(itemModel.GetByKey("m110"), 0);

            teamModel.GetByKey("char07").WeaponInventoryId = m16First;
            teamModel.GetByKey("char03").WeaponInventoryId = m16Second;
            teamModel.GetByKey("char04").WeaponInventoryId = m60;
            teamModel.GetByKey("char05").WeaponInventoryId = m110;

            // Adds a result entry for the tutorial level, which success handling later looks up by
            // level id.
            resultModel.Add(missionModel.CurrentLevel, 0);

            trackingService.Event("Tutorial", "Started");
        }
    }
}
