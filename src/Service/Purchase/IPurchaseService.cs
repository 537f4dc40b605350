using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Service.Purchase
{
    /// <summary>
    /// In-app store. The outcome of initialisation and of Buy comes as PurchaseEvent on the
    /// context dispatcher.
    /// </summary>
    public interface IPurchaseService
    {
        /// <summary>
        /// The store's products; null until the store is initialised.
        /// </summary>
        List<Product> List { get; }

        /// <summary>
        /// Why the last initialisation or purchase failed.
        /// </summary>
        string Error { get; set; }

        bool IsInitialized();

        void RestorePurchases();

        /// <summary>
        /// Returns the product of the last completed purchase and forgets it, so each purchase is
        /// handed out once.
        /// </summary>
        Product GetPurchasedProduct();

        void Buy(string productId);
    }
}
