namespace Assets.Scripts.Service.Config
{
    /// <summary>
    /// Remote configuration values, read by key.
    /// </summary>
    public interface IConfigService
    {
        bool GetBoolValue(string key);

        string GetStringValue(string key);
    }
}
