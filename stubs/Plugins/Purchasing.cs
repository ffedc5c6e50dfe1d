// Stand-in for Unity's in-app store (UnityEngine.Purchasing and its IAP button): no store or payment is reached.
// A press asks the store, prints one line naming the product and is answered unpaid, so only onPurchaseFailed is raised.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    [Serializable] public class OnPurchaseCompletedEvent : UnityEvent { }
    [Serializable] public class OnPurchaseFailedEvent : UnityEvent { }

    public class IAPButton : MonoBehaviour
    {
        // The store's answer to a purchase of a product id: true when paid. This store takes no payment.
        public static Func<string, bool> Store = productId => false;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start() => GetComponent<Button>().onClick.AddListener(PurchaseProduct);

        public void PurchaseProduct()
        {
            bool paid = Store(productId);
            Debug.Log($"[store stand-in] purchase of {productId}: {(paid ? "paid" : "unpaid")}");
            if (paid) onPurchaseComplete.Invoke();
            else onPurchaseFailed.Invoke();
        }
    }
}
