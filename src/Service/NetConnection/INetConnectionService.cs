namespace Assets.Scripts.Service.NetConnection
{
    /// <summary>
    /// Watches whether the device can reach the internet.
    /// </summary>
    public interface INetConnectionService
    {
        /// <summary>
        /// Checks the connection on the next frame and sends the result as
        /// NetConnectionEvent.StatusChanged. With repeat set, it keeps checking at an interval.
        /// </summary>
        void Init(bool repeat);

        /// <summary>
        /// Checks the connection now; StatusChanged is sent only when Available changes.
        /// </summary>
        void Check();

        /// <summary>
        /// The result of the last check.
        /// </summary>
        bool Available { get; }
    }
}
