namespace Assets.Scripts.Service.Save
{
    /// <summary>
    /// DataReady follows LoadData, Saved follows SaveGame and Cleared follows Clear.
    /// </summary>
    public enum SaveEvent
    {
        DataReady,
        Saved,
        Cleared
    }
}
