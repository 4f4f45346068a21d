// Stand-in for Unity IAP (UnityEngine.Purchasing): no store, every purchase fails unpaid.
using AdStandIns;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product(string id)
    {
        public ProductDefinition definition = new() { id = id };
    }

    [RequireComponent(typeof(UI.Button))]
    public class IAPButton : MonoBehaviour
    {
        [System.Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [System.Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new();
        public OnPurchaseFailedEvent onPurchaseFailed = new();

        void Start()
        {
            GetComponent<UI.Button>().onClick.AddListener(PurchaseProduct);
        }

        public void PurchaseProduct()
        {
            AdFill.Log("IAP", "purchase " + productId + ": PaymentDeclined");
            onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
