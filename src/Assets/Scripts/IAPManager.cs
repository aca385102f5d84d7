/*
 * Connects the game to Unity IAP. Awake starts initialization with itself as listener, and the
 * controller that arrives in OnInitialized is what Purchase and RestorePurchases use, so both need
 * initialization to have finished. ProcessPurchase forwards a product to any handleSuccessPurchase
 * subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public event Action<Product> handleSuccessPurchase;

    private IStoreController _controller;

    private void Awake() {
        UnityPurchasing.Initialize(this);
    }

    public void OnInitialized(IStoreController controller) {
        _controller = controller;
    }

    public void Purchase(string productId) {
        _controller.InitiatePurchase(productId);
    }

    public void RestorePurchases() {
        _controller.RestoreTransactions(result => Debug.Log("restore purchases finished: " + result));
    }

    public void ProcessPurchase(Product product) {
        if (handleSuccessPurchase != null) {
            handleSuccessPurchase(product);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        Debug.Log("purchase failed: id: " + product.definition.id + " reason: " + reason);
    }
}
