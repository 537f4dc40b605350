/*
 * Ad show modes Now 0, Timer 1 and Counter 2; IAdService.Show takes one.
 */
namespace Assets.Scripts.Service.Ad.Enums
{
    public enum AdShowType
    {
        Now,
        Timer,
        Counter
    }
}
