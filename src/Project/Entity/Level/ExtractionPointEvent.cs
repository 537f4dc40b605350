/*
 * Extraction point has one value, Reached, numbered 0.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum ExtractionPointEvent
    {
        Reached
    }
}
