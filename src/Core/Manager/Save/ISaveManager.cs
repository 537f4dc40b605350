/*
 * Save contract whose GetData returns a value of the type the caller names as TModel.
 */
namespace Assets.Scripts.Core.Manager.Save
{
    public interface ISaveManager
    {
        void Login();
        void Save();
        void Reset();
        TModel GetData<TModel>();
    }
}
