/*
 * Names of the three ad zones, kept as string constants.
 */
namespace Assets.Scripts.Project.Enums
{
    public class AdZone
    {
        public const string Rewarded = "Rewarded";
        public const string Intersititial = "Intersititial";
        public const string Banner = "Banner";
    }
}
