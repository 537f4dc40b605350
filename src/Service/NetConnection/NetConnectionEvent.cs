namespace Assets.Scripts.Service.NetConnection
{
    /// <summary>
    /// StatusChanged carries the new INetConnectionService.Available value. The first one after
    /// Init is always sent, whatever the status.
    /// </summary>
    public enum NetConnectionEvent
    {
        StatusChanged
    }
}
