/*
 * Wraps Unity IAP. At construction it registers every product from the default catalog and starts
 * initialization, which finishes later through the IStoreListener callbacks. Once OnInitialized
 * stores the controller and extension provider, Buy can start purchases. ProcessPurchase records
 * the bought product, dispatches completion and coin events, and reports the transaction to
 * tracking, and GetPurchasedProduct hands that product out once. Each failure path sets Error
 * before dispatching PurchaseEvent.Failed, so listeners can read the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Tools;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Tracking;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.implicitBind.api;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Service.Purchase.Imp
{
    public class UnityPurchaseService : IPurchaseService, IStoreListener
    {
        private IStoreController m_StoreController;
        private IExtensionProvider m_StoreExtensionProvider;
        private Product _purchaseProduct;

        private ProductCatalog catalog;
        private static Action<bool> hc;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }
        
        public List<Product> List
        {
            // This is null until both store objects arrive; after that, each read returns a fresh
            // list of all products.
            get { return !IsInitialized() ? null : m_StoreController.products.all.ToList(); }
        }

        public string Error { get; set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            // Returns early when both store objects are already set, so the catalog is not
            // registered twice.
            if (IsInitialized()) return;

            catalog = ProductCatalog.LoadDefaultCatalog();
            var module = StandardPurchasingModule.Instance();

            var builder = ConfigurationBuilder.Instance(module);

            foreach (var catalogItem in catalog.allProducts)
            {
                // Products with store-specific IDs map each ID to its store; the others are
                // registered under the catalog id alone.
                if (catalogItem.allStoreIDs.Count > 0)
                {
                    var ids = new IDs();
                    foreach (var storeId in catalogItem.allStoreIDs)
                        ids.Add(storeId.id, storeId.store);

                    builder.AddProduct(catalogItem.id, catalogItem.type, ids);
                }
                else builder.AddProduct(catalogItem.id, catalogItem.type);
            }

            // This is asynchronous: the result arrives later through OnInitialized or
            // OnInitializeFailed, not when the call returns.
            UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            // Both the controller and the extension provider must be present; OnInitialized sets
            // them together.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            dispatcher.Dispatch(PurchaseEvent.DataReady);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Error = "OnInitializeFailed InitializationFailureReason:" + error;
            dispatcher.Dispatch(PurchaseEvent.Failed);
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restore runs only on iPhone and macOS players, through the Apple extension; other
            // platforms just log.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(result =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " +
                          Application.platform);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Kept so that GetPurchasedProduct can return it after the Completed event.
            _purchaseProduct = args.purchasedProduct;

            dispatcher.Dispatch(PurchaseEvent.Completed, _purchaseProduct);

            // The price is cast from decimal to float, and the signature is passed as the fixed
            // string "0".
            trackingService.Transaction(
                _purchaseProduct.definition.id, 
                _purchaseProduct.metadata.isoCurrencyCode, 
                (float) _purchaseProduct.metadata.localizedPrice, 
                _purchaseProduct.receipt, 
                "0"
            );
            
            dispatcher.Dispatch(GamePlayEvent.PurchaseCoin, _purchaseProduct);

            // Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
            // again as pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Error =
                $"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}";
            dispatcher.Dispatch(PurchaseEvent.Failed);
        }

        public Product GetPurchasedProduct()
        {
            // Reads and clears in one step: a second call returns null until another purchase is
            // processed.
            var purchaseProduct = _purchaseProduct;
            _purchaseProduct = null;
            return purchaseProduct;
        }

        public void Buy(string productId)
        {
            // Cleared first, so a failed or pending purchase cannot leave the previous product for
            // GetPurchasedProduct.
            _purchaseProduct = null;

            if (IsInitialized())
            {
                var product = m_StoreController.products.WithID(productId);
                // WithID gives null for an unknown id; both that case and an unavailable product
                // take the failure path.
                if (product != null && product.availableToPurchase) m_StoreController.InitiatePurchase(product);
                else
                {
                    Error =
                        "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase";
                    dispatcher.Dispatch(PurchaseEvent.Failed);
                }
            }
            else
            {
                Error = "BuyProductID FAIL. Not initialized.";
                dispatcher.Dispatch(PurchaseEvent.Failed);
            }
        }
    }
}
