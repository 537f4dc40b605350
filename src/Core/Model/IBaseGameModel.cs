/*
 * Base game model contract with a single Reset method.
 */
namespace Assets.Scripts.Core.Model
{
    public interface IBaseGameModel
    {
        void Reset();
    }
}
