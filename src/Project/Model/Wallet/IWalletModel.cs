/*
 * Wallet contract: Withdraw and HasEnough take a CurrencyVo and return bool, while Add and
 * GetBalance take a CurrencyType directly.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Wallet
{
    public interface IWalletModel {
        bool Withdraw(CurrencyVo vo);
        void Add(CurrencyType type, int amount);
        int GetBalance(CurrencyType currency);
        bool HasEnough(CurrencyVo vo);
        void Reset();
        void Load();
    }
}
