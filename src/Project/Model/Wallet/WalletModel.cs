/*
 * Indexes the player's currency balances by type over the saved wallet list, so changes made here
 * update the saved CurrencyVo objects. A balance is Amount plus PurchasedAmount: Add credits only
 * Amount, and Withdraw spends Amount first, then PurchasedAmount. Each change dispatches
 * BalanceUpdated with the currency type. Load must run once after the player is loaded, or after
 * Reset, because a repeated type throws.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Wallet
{
	public class WalletModel : IWalletModel
	{
		private Dictionary<CurrencyType, CurrencyVo> _map;

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public IPlayerModel playerModel { get; set; }
		
		[Inject]
		public IGameModel gameModel { get; set; }

		[PostConstruct]
		public void OnPostConstruct()
		{
			_map = new Dictionary<CurrencyType, CurrencyVo>();
		}

		public void Load()
		{
			foreach (var currencyVo in playerModel.Player.Wallet.GroupList)
			{
				_map.Add(currencyVo.Type, currencyVo);
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, currencyVo.Type);
			}
		}

		public int GetBalance(CurrencyType currency)
		{
			// Throws for a type that is not in the wallet; for example, Amount 30 and
			// PurchasedAmount 20 give 50.
			return _map[currency].Amount + _map[currency].PurchasedAmount;
		}

		public void Add(CurrencyType type, int amount)
		{
			if (_map.ContainsKey(type))
			{
				_map[type].Amount += amount;
			}
			else
			{
				var currencyVo = new CurrencyVo
				{
					Type = type,
					Amount = amount
				};

				_map.Add(currencyVo.Type, currencyVo);
				// A new currency is also appended to the saved list, so it stays in the player's
				// wallet data.
				playerModel.Player.Wallet.GroupList.Add(currencyVo);
			}
			
			dispatcher.Dispatch(WalletEvent.BalanceUpdated, type);
		}

		public bool Withdraw(CurrencyVo vo)
		{
			if (vo == null)
			{
				return false;
			}

			// Withdrawals of zero or less are refused.
			if (vo.Amount < 1)
			{
				return false;
			}
			
			if (_map.ContainsKey(vo.Type) && _map[vo.Type].Amount >= vo.Amount)
			{
				_map[vo.Type].Amount -= vo.Amount;
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.Type);
				return true;
			}
			
			// Spends all of Amount, then takes the rest from PurchasedAmount: with Amount 30 and
			// PurchasedAmount 20, withdrawing 45 leaves 0 and 5.
			if (_map.ContainsKey(vo.Type) && _map[vo.Type].Amount + _map[vo.Type].PurchasedAmount >= vo.Amount)
			{
				var amount = _map[vo.Type].Amount;
				_map[vo.Type].Amount = 0;
				_map[vo.Type].PurchasedAmount -= (vo.Amount - amount);
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.Type);
				return true;
			}
			
			if (_map.ContainsKey(vo.Type) && _map[vo.Type].PurchasedAmount >= vo.Amount)
			{
				_map[vo.Type].PurchasedAmount -= vo.Amount;
				dispatcher.Dispatch(WalletEvent.BalanceUpdated, vo.Type);
				return true;
			}

			// While a level is running, a shortfall fails silently; otherwise a Coin or Bullet
			// shortage dispatches NotEnough with the matching purchase type.
			if (gameModel.LevelRunning)
			{
				return false;
			}
			
			if (vo.Type == CurrencyType.Coin)
			{
				dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Coin);
			}
			else if (vo.Type == CurrencyType.Bullet)
			{
				dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Bullet);
			}
			
			return false;
		}

		public bool HasEnough(CurrencyVo vo)
		{
			// The same combined test as Withdraw, but it changes nothing and raises no NotEnough;
			// an unknown type counts as not enough.
			if (_map.ContainsKey(vo.Type) && _map[vo.Type].Amount + _map[vo.Type].PurchasedAmount >= vo.Amount)
			{
				return true;
			}
			
			return false;
		}

		public void Reset()
		{
			_map.Clear();
		}
	}
}
