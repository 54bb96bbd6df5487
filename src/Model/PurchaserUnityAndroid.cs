using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Model
{
    /// <summary>
    /// PurchaserWorker on Unity Purchasing (Google Play). Store answers are queued and handed to
    /// the purchase callback in Update.
    /// </summary>
    public class PurchaserUnityAndroid : PurchaserWorker, IStoreListener
    {
        /// <summary>
        /// Maps each product to its store id and back through pairSet.
        /// </summary>
        class ProductDesc : Purchaser.IAPProductDesc
        {
            public override string GetCode(Purchaser.IAPProduct product)
            {
                return pairSet.GetSecond(product);
            }

            public override Purchaser.IAPProduct GetCode(string product)
            {
                return pairSet.GetFirst(product);
            }
        }

        struct PurchaseResult
        {
            public Purchaser.IAPProduct product;
            public bool succeed;
        }

        private ProductDesc m_desc = new ProductDesc();
        private IStoreController m_controller;
        private Queue<PurchaseResult> m_results = new Queue<PurchaseResult>();

        public PurchaserUnityAndroid()
        {
            // Every product from 0 up to NUMBER_OF_PRODUCTS - 1 is registered, so the product enum
            // must run without gaps from 0.
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (int i = 0; i < (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS; i++)
                builder.AddProduct(m_desc.GetCode((Purchaser.IAPProduct)i), ProductType.Consumable);

            // Initialization finishes later in OnInitialized; until then m_controller is null,
            // Price gives "-" and BuyProduct reports failure.
            UnityPurchasing.Initialize(this, builder);
        }

        public override void Update()
        {
            // Results are dequeued even when no callback is set, so they are dropped then.
            while (m_results.Count > 0)
            {
                PurchaseResult result = m_results.Dequeue();

                if (m_purchaseCallback != null)
                    m_purchaseCallback(result.product, result.succeed);
            }
        }

        public override string Price(Purchaser.IAPProduct product)
        {
            if (m_controller == null)
                return "-";

            Product storeProduct = m_controller.products.WithID(m_desc.GetCode(product));
            if (storeProduct == null)
                return "-";

            return storeProduct.metadata.localizedPriceString;
        }

        public override void BuyProduct(Purchaser.IAPProduct product)
        {
            Product storeProduct = null;
            if (m_controller != null)
                storeProduct = m_controller.products.WithID(m_desc.GetCode(product));

            // An unavailable product fails through the queue too, so the callback runs in the next
            // Update rather than inside this call.
            if (storeProduct == null)
            {
                Debug.Log("Purchase unavailable : " + product);
                m_results.Enqueue(new PurchaseResult { product = product, succeed = false });
                return;
            }

            m_controller.InitiatePurchase(storeProduct);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_controller = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchase initialize failed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // An id not in the pair set gives default(IAPProduct), which is the enum's zero value.
            m_results.Enqueue(new PurchaseResult { product = m_desc.GetCode(e.purchasedProduct.definition.id), succeed = true });
            // Complete tells Unity Purchasing the purchase is finished and need not be delivered
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase failed : " + reason);
            // A failure with no product queues nothing, so no callback follows for that purchase.
            if (product != null)
                m_results.Enqueue(new PurchaseResult { product = m_desc.GetCode(product.definition.id), succeed = false });
        }
    }
}
