/*
 * Loads trooper definitions and their visual assets once, then serves lookups by key or type.
 * Either Load overload takes the definitions, calls Init on each and attaches its TrooperAssetVo
 * by MetaKey. It then fills the suit, enemy and civilian maps from the TrooperAssetData resource.
 * _loaded then blocks any further load until Reset. Every lookup returns null for an unknown key.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	public class TrooperModel : ITrooperModel
	{
		private Dictionary<string, TrooperVo> _map;
		private Dictionary<SuitStyle, TrooperSuitVo> _suitMap;
		private Dictionary<EnemyType, EnemySuitVo> _enemyMap;
		private Dictionary<CivilType, CivilSuitVo> _civilMap;
		/// <summary>
		/// Set only when a load runs to its end; an early return on empty data leaves it false, so
		/// Load can run again.
		/// </summary>
		private bool _loaded;
		
		public List<TrooperVo> List { get; private set; }
		
		[PostConstruct]
		public void OnPostConstruct()
		{
			List = new List<TrooperVo>();
			_map = new Dictionary<string, TrooperVo>();
			_suitMap = new Dictionary<SuitStyle, TrooperSuitVo>();
			_enemyMap = new Dictionary<EnemyType, EnemySuitVo>();
			_civilMap = new Dictionary<CivilType, CivilSuitVo>();
		}
		
		public void Reset()
		{
			// A new list: clearing List would also empty the loaded asset's list it points to.
			List = new List<TrooperVo>();
			_map.Clear();
			_suitMap.Clear();
			_enemyMap.Clear();
			_civilMap.Clear();
			_loaded = false;
		}

		public TrooperVo GetByKey(string key)
		{
			return _map.ContainsKey(key) ? _map[key] : null;
		}

		public TrooperSuitVo GetSuitData(SuitStyle type)
		{
			return _suitMap.ContainsKey(type) ? _suitMap[type] : null;
		}

		public EnemySuitVo GetEnemyData(EnemyType type)
		{
			return _enemyMap.ContainsKey(type) ? _enemyMap[type] : null;
		}

		public CivilSuitVo GetCivilData(CivilType type)
		{
			return _civilMap.ContainsKey(type) ? _civilMap[type] : null;
		}

		public void Load()
		{
			if (_loaded)
			{
				return;
			}
			
			var trooperInfo = Resources.Load<TrooperDataObject>("TrooperData");
			List = trooperInfo.GroupList;
			if (List.Count == 0)
			{
				Debug.LogWarning("No trooper found!");
				return;
			}

			TrooperAssetDataObject trooperAsset = Resources.Load<TrooperAssetDataObject>("TrooperAssetData");
			// Checked before any map is filled, so an empty asset list leaves the maps empty and
			// the model unloaded.
			if (trooperAsset.List.Count == 0)
			{
				Debug.LogWarning("No trooper asset found!");
				return;
			}

			foreach (var trooperVo in List)
			{
				// Add throws on two definitions with the same MetaKey; Init builds each trooper's
				// upgrade lookup.
				_map.Add(trooperVo.MetaKey, trooperVo);
				trooperVo.Init();
			}

			foreach (var trooperAssetVo in trooperAsset.List)
			{
				// Every asset MetaKey must match a loaded definition, because the indexer throws
				// on a missing key; a trooper with no asset keeps Asset null.
				_map[trooperAssetVo.MetaKey].Asset = trooperAssetVo;
			}

			foreach (TrooperSuitVo trooperSuitVo in trooperAsset.SuitList)
			{
				// Assigning through the indexer lets a later entry of the same type replace an
				// earlier one.
				_suitMap[trooperSuitVo.Type] = trooperSuitVo;
			}
			
			foreach (var enemySuitVo in trooperAsset.EnemyList)
			{
				_enemyMap[enemySuitVo.Type] = enemySuitVo;
			}
			
			foreach (var civilSuitVo in trooperAsset.CivilList)
			{
				_civilMap[civilSuitVo.Type] = civilSuitVo;
			}

			_loaded = true;
		}

		public void Load(TrooperGroupVo vo)
		{
			if (_loaded)
			{
				return;
			}
			
			List = vo.GroupList;
			if (List.Count == 0)
			{
				Debug.LogWarning("No trooper found!");
				return;
			}
			
			foreach (var trooperVo in List)
			{
				// Here definitions are mapped before the asset check, so the failure branch below
				// clears _map.
				_map.Add(trooperVo.MetaKey, trooperVo);
				trooperVo.Init();
			}
			
			TrooperAssetDataObject trooperAsset = Resources.Load<TrooperAssetDataObject>("TrooperAssetData");
			if (trooperAsset.List.Count == 0)
			{
				Debug.LogWarning("No trooper asset found!");
				_map.Clear();
				return;
			}

			foreach (var trooperAssetVo in trooperAsset.List)
			{
				_map[trooperAssetVo.MetaKey].Asset = trooperAssetVo;
			}

			foreach (TrooperSuitVo trooperSuitVo in trooperAsset.SuitList)
			{
				_suitMap[trooperSuitVo.Type] = trooperSuitVo;
			}
			
			foreach (var enemySuitVo in trooperAsset.EnemyList)
			{
				_enemyMap[enemySuitVo.Type] = enemySuitVo;
			}
			
			foreach (var civilSuitVo in trooperAsset.CivilList)
			{
				_civilMap[civilSuitVo.Type] = civilSuitVo;
			}

			_loaded = true;
		}
	}
}
