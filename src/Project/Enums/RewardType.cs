/*
 * Reward values: Currency 0, Item 1.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum RewardType
    {
        Currency,
        Item
    }
}
