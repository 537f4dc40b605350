/*
 * Tracks the troopers the player owns and the ones assigned to the current team. Load fills the
 * owned map from the player's saved UserTroopers and links each one to its definition from
 * trooperModel, so trooperModel must already be loaded. Add creates a new owned trooper with a
 * default weapon and level 1 in every skill. Assign and UnAssign move troopers into and out of
 * both the assigned map and the ordered selection list, keeping IsAssigned on the owned trooper in
 * step, and Disband empties both. Captain and IsAllDead read the selection in assignment order.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Team
{
	public class TeamModel : ITeamModel
	{
		/// <summary>
		/// Keyed by TrooperKey, with one entry per trooper.
		/// </summary>
		private Dictionary<string, PlayerTrooperVo> _trooperMap;
		/// <summary>
		/// Holds the same troopers as _selectedList, keyed so that Assign can reject a trooper
		/// already in the team.
		/// </summary>
		private Dictionary<string, AssignedTrooperVo> _assignedTrooperMap;

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }
		
		[Inject]
		public ITrooperModel trooperModel { get; set; }
		
		[Inject]
		public IInventoryModel inventoryModel { get; set; }
		
		[Inject]
		public IItemModel itemModel { get; set; }
		
		/// <summary>
		/// A new list on every read, so changing it does not change the model.
		/// </summary>
		public List<PlayerTrooperVo> List => _trooperMap.Values.ToList();
		
		/// <summary>
		/// Returns the live selection list, so callers see later Assign and UnAssign changes.
		/// </summary>
		public List<AssignedTrooperVo> AssignedList => _selectedList;
		
		public PlayerTrooperVo Selected { get; set; }

		private List<AssignedTrooperVo> _selectedList;

		[PostConstruct]
		public void OnPostConstruct()
		{
			_trooperMap = new Dictionary<string, PlayerTrooperVo>();
			_assignedTrooperMap = new Dictionary<string, AssignedTrooperVo>();
			
			_selectedList = new List<AssignedTrooperVo>();
		}

		public void Reset()
		{
			_trooperMap.Clear();
			_assignedTrooperMap.Clear();
			_selectedList.Clear();
		}

		public void Load()
		{
			foreach (var playerTrooperVo in playerModel.Player.UserTroopers)
			{
				// Only the first saved entry for a key is kept and initialised, and calling Load
				// again skips troopers already mapped.
				if (!_trooperMap.ContainsKey(playerTrooperVo.TrooperKey))
				{
					_trooperMap.Add(playerTrooperVo.TrooperKey, playerTrooperVo);

					// Trooper is not serialized, so it is reattached here after loading; it is
					// null when trooperModel has no such key.
					playerTrooperVo.Trooper = trooperModel.GetByKey(playerTrooperVo.TrooperKey);
					playerTrooperVo.Init();
				}
			}
		}

		public void Add(TrooperVo trooperVo)
		{
			if (_trooperMap.ContainsKey(trooperVo.MetaKey))
			{
				Debug.LogWarning("TeamModel already has trooper with key " + trooperVo.MetaKey);
				return;
			}

			// The weapon goes into the inventory first; an id of 0 counts as failure and no
			// trooper is created.
			var weaponInventoryId = inventoryModel.Add(itemModel.GetByKey(trooperVo.DefaultWeaponKey), 0);
			if (weaponInventoryId == 0)
			{
				return;
			}

			List<PlayerTrooperLevelVo> levels = new List<PlayerTrooperLevelVo>();
			// One level entry for each SkillValueType value, each starting at 1, so the lookup
			// built by Init covers every type.
			var types = System.Enum.GetValues(typeof(SkillValueType)).Cast<SkillValueType>().ToList();
			foreach (var valueType in types)
			{
				levels.Add(new PlayerTrooperLevelVo
				{
					Type = valueType,
					Value = 1
				});
			}
			
			var trooper = new PlayerTrooperVo
			{
				Trooper = trooperVo,
				TrooperKey = trooperVo.MetaKey,
				WeaponInventoryId = weaponInventoryId,
				Levels = levels,
				IsAssigned = false
			};
			
			trooper.Init();

			inventoryModel.GetById(weaponInventoryId).IsUsed = true;
			// Appending to UserTroopers keeps the new trooper in the player data, and a later Load
			// skips it because the map already holds its key.
			playerModel.Player.UserTroopers.Add(trooper);
			_trooperMap.Add(trooper.TrooperKey, trooper);
		}

		public PlayerTrooperVo GetByKey(string key)
		{
			return _trooperMap.ContainsKey(key) ? _trooperMap[key] : null;
		}
		
		public AssignedTrooperVo GetAssignedByKey(string key)
		{
			return _assignedTrooperMap.ContainsKey(key) ? _assignedTrooperMap[key] : null;
		}

		public void Assign(string key)
		{
			if (GetAssignedByKey(key) != null)
			{
				return;
			}
			
			var playerTrooper = GetByKey(key);
			
			var trooper = new AssignedTrooperVo
			{
				PlayerTrooper = playerTrooper,
				IsDead = false
			};
			
			_assignedTrooperMap.Add(key, trooper);
			playerTrooper.IsAssigned = true;
			// Selection order is assignment order, which Captain relies on.
			_selectedList.Add(trooper);
		}

		public void UnAssign(string key)
		{
			// Stops at the first match; removing from the list inside foreach works only because
			// of the break right after it.
			foreach (var trooperVo in _selectedList)
			{
				if (trooperVo.PlayerTrooper.TrooperKey == key)
				{
					_selectedList.Remove(trooperVo);
					_assignedTrooperMap.Remove(key);
					trooperVo.PlayerTrooper.IsAssigned = false;
					// The removed AssignedTrooperVo no longer points at the owned trooper.
					trooperVo.PlayerTrooper = null;
					break;
				}
			}
		}

		/// <summary>
		/// Clears IsAssigned on the player soldiers, as UnAssign does.
		/// </summary>
		public void Disband()
		{
			// Each AssignedTrooperVo is detached from its owned trooper before both collections
			// are emptied.
			foreach (var trooperVo in _selectedList)
			{
				trooperVo.PlayerTrooper.IsAssigned = false;
				trooperVo.PlayerTrooper = null;
			}
			
			_selectedList.Clear();
			_assignedTrooperMap.Clear();
		}

		public GameObject Captain
		{
			get
			{
				// Returns the first selected trooper whose spawned object exists and whose
				// DamageTaker is not dead; if the first is dead, the second leads.
				foreach (var leaderTrooper in _selectedList)
				{
					if (leaderTrooper.TrooperObject != null)
					{
						var damageTaker = leaderTrooper.TrooperObject.GetComponent<DamageTaker>();
						if (!damageTaker.IsDead)
						{
							return leaderTrooper.TrooperObject;
						}
					}
				}
			
				return null;
			}
		}

		public bool IsAllDead
		{
			get
			{
				// Reads each AssignedTrooperVo's IsDead flag, not DamageTaker; an empty team
				// counts as all dead.
				foreach (var trooper in _selectedList)
				{
					if (!trooper.IsDead)
					{
						return false;
					}
				}
			
				return true;
			}
		}

		public bool HasUnassigned()
		{
			// Walks a copy through List: true as soon as one owned trooper is unassigned, false
			// when there are none.
			foreach (var playerTrooperVo in List)
			{
				if (!playerTrooperVo.IsAssigned)
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
