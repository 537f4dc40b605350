/*
 * Brings the wallet's grenade balance into line with the game model's grenade count by withdrawing
 * or adding the difference.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
	public class CalculateGrenadeCommand : EventCommand
	{
		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		public override void Execute()
		{
			CalculateGranade();
		}

		private void CalculateGranade()
		{
			var balance = walletModel.GetBalance(CurrencyType.Grenade);
			// For example, a balance of 5 and a count of 2 give 3, which is withdrawn. A balance
			// of 1 and a count of 4 give 3, which is added. Equal values change nothing.
			var calculatedCount = Mathf.Abs(balance - gameModel.GrenadeCount);

			if (balance > gameModel.GrenadeCount)
			{
				walletModel.Withdraw(new CurrencyVo(CurrencyType.Grenade, calculatedCount));

			}
			else if (balance < gameModel.GrenadeCount)
			{
				walletModel.Add(CurrencyType.Grenade, calculatedCount);
			}
		}
	}
}
