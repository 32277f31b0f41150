/*
 * Wraps Unity IAP. The store controller and extension provider are static and shared by all
 * instances. A constructor starts initialization only while no controller has been stored, and the
 * initializing instance becomes the store listener. Until OnInitialized stores both references,
 * lookups return null or empty strings, and purchase and restore do nothing. Store results go to
 * the listener's handleSuccessPurchase or handleFailedPurchase. ProcessPurchase returns Complete,
 * so the store treats a purchase as finished once the callback returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Pairs a store product id with its ProductType for registration in the configuration builder.
/// </summary>
public class IAPProduct {

    public string productId;
    public ProductType type;

    public IAPProduct(string productId, ProductType type) {
        this.productId = productId;
        this.type = type;
    }
}

public class IAPManager: IStoreListener {
    //Define Actions
    public Action<Product> handleSuccessPurchase;
    public Action<Product> handleFailedPurchase;

    List<IAPProduct> products;

    private static IStoreController m_StoreController;

    private static IExtensionProvider m_StoreExtensionProvider;


    public IAPManager(List<IAPProduct> products) {
        // Copies the list, so later changes to the caller's list do not alter what gets
        // registered.
        this.products = new List<IAPProduct>(products);

        //init IAP
        if (m_StoreController == null) {
            InitializePurchasing(this.products);
        } 
    }
    
    public void InitializePurchasing(List<IAPProduct> products)
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        products.ForEach(i => {
            builder.AddProduct(i.productId, i.type);
        });

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are needed: the controller for products and purchases, the provider for
        // platform extensions.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public Product ProductForId(string productId)
    {
        if (!IsInitialized()) { return null; }
        return m_StoreController.products.WithID(productId);
    }

    public string PriceForProductId(string productId)
    {
        Product _product = ProductForId(productId);
        // Price returns null for an unknown product, while title and description return an empty
        // string.
        return _product != null ? _product.metadata.localizedPriceString : null;
    }

    public string TitleForProductId(string productId)
    {
        Product _product = ProductForId(productId);
        return _product != null ? _product.metadata.localizedTitle : string.Empty;
    }

    public string DescriptionForProductId(string productId)
    {
        Product _product = ProductForId(productId);
        return _product != null ? _product.metadata.localizedDescription : string.Empty;
    }


    /// <summary>
    /// Returns without logging when not initialized. A missing or unavailable product is only
    /// logged.
    /// </summary>
    public void Purchase(string productId) {

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if ((product != null) && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
    }

    public void RestorePurchases() {

        if (!IsInitialized())
        {
            return;
        }

        // Restore runs only on iOS and macOS players; elsewhere nothing happens. Its result
        // callback only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            });
        }

    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {   
        //Add new amounts from IAP to User balance
        if (handleSuccessPurchase != null) {
            handleSuccessPurchase(args.purchasedProduct);
        }

        return PurchaseProcessingResult.Complete;
    }

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{

        if (handleFailedPurchase != null) {
            handleFailedPurchase(product);
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
