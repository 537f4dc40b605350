/*
 * Empty is pinned to 0, so default(CollectibleType) is Empty; Health through Bullet follow as 1 to
 * 5.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum CollectibleType
    {
        Empty = 0,
        Health,
        Grenade,
        Usb,
        Medal,
        Bullet
    }
}
