/*
 * Wallet values: BalanceUpdated 0, NotEnough 1.
 */
namespace Assets.Scripts.Project.Model.Wallet
{
    public enum WalletEvent
    {
        BalanceUpdated,
        NotEnough
    }
}
