namespace Assets.Scripts.Service.Purchase
{
    /// <summary>
    /// Store events. DataReady follows a successful initialisation, Failed a failed
    /// initialisation or purchase, and Completed carries the purchased Product.
    /// </summary>
    public enum PurchaseEvent
    {
        DataReady,
        Failed,
        Completed
    }
}
