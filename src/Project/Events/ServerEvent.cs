/*
 * Server values numbered 0 to 13, StartLevel first; the grenade entries and the SuccessfullyBought
 * and BuyError pair come last.
 */
namespace Assets.Scripts.Project.Events
{
    public enum ServerEvent
    {
        StartLevel,
        FinishLevel,
        BuyItem,
        EquipItem,
        UpgradeTrooper,
        ChangeSettings,
        LinkFacebook,
        FacebookImageLoaded,
        ResponseCodePanel,
        BuyGrenade,
        ThrowGrenade,
        CollectGrenade,
        SuccessfullyBought,
        BuyError
    }
}
