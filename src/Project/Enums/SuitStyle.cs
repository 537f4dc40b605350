/*
 * Suit style values numbered 0 to 3, taken by ITrooperModel.GetSuitData.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum SuitStyle
    {
    	Casual,
        Formal,
        Combat,
        Stealth
    }
}
