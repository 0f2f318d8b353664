/*
 * Wraps Unity IAP for one non-consumable remove-ads product and four consumable hint packs. The
 * controller and extension references are static, so one successful initialization serves every
 * Purchaser instance. Until OnInitialized fills them, every buy or restore call only logs. The Buy
 * methods funnel into BuyProductID, and the store answers later in one of two places.
 * ProcessPurchase saves the reward in PlayerPrefs and pushes the new hint count into
 * Frames.hintNumber. OnPurchaseFailed only logs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class Purchaser : MonoBehaviour, IStoreListener
{
	
    /// <summary>
    /// Static, so they outlive any single Purchaser; Start skips setup once the controller is set.
    /// </summary>
    private static IStoreController m_StoreController;          
                                                                 // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; 
                                                                 // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased.
	
	public static string PRODUCT_REMOVE_ADS="com.dalsavo.godline.onestroke.removeads";
	/// <summary>
	/// These ids must match the products set up in the store. ProcessPurchase matches deliveries
	/// against the same fields, so changing one here changes both registration and reward.
	/// </summary>
	public static string PRODUCT_BUY_12="com.dalsavo.godline.onestroke.pack1";
	public static string PRODUCT_BUY_30="com.dalsavo.godline.onestroke.pack2";
	public static string PRODUCT_BUY_50="com.dalsavo.godline.onestroke.pack3";
	public static string PRODUCT_BUY_200="com.dalsavo.godline.onestroke.pack4";

    // Use this for initialization

   private void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    /// <summary>
    /// Setup is asynchronous: returning from here does not mean buying works yet, only that
    /// OnInitialized or OnInitializeFailed will be called later.
    /// </summary>
    public void InitializePurchasing() 
	{
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(PRODUCT_REMOVE_ADS, ProductType.NonConsumable);
		
		
        // Consumables can be bought again and again; each delivery reaches ProcessPurchase, which
        // adds the hints then.
        builder.AddProduct(PRODUCT_BUY_12, ProductType.Consumable);
		builder.AddProduct(PRODUCT_BUY_30, ProductType.Consumable);
		builder.AddProduct(PRODUCT_BUY_50, ProductType.Consumable);
		builder.AddProduct(PRODUCT_BUY_200, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }




    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	
/// <summary>
/// Each Buy method maps one Frames shop button to its product id and shares BuyProductID's checks.
/// </summary>
public void BuyRemoveAds()
    {
        BuyProductID(PRODUCT_REMOVE_ADS);
    }
    public void Buy12Hint()
    {
        BuyProductID(PRODUCT_BUY_12);
    }
    public void Buy30Hint()
    {
        BuyProductID(PRODUCT_BUY_30);
    }
    public void Buy50Hint()
    {
        BuyProductID(PRODUCT_BUY_50);
    }
    public void Buy200Hint()
    {
        BuyProductID(PRODUCT_BUY_200);
    }
	    /// <summary>
	    /// Nothing is granted here; a failed check only writes to the log, so the player sees no
	    /// message in that case.
	    /// </summary>
	    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
	
	
	    /// <summary>
	    /// Only Apple platforms take an explicit restore. Restored remove-ads purchases then arrive
	    /// in ProcessPurchase and set the same PlayerPrefs marker as a fresh purchase.
	    /// </summary>
	    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }



    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The store references stay null after a failure, so the next Purchaser to run Start tries to
    /// initialize again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    /// <summary>
    /// Unity IAP calls this for each delivered purchase, including restores. The product id is
    /// compared ordinally with the fields above and the matching reward is granted.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{    
     if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_REMOVE_ADS, StringComparison.Ordinal))
        {
            // PlayerPrefs persists across launches, so the ad-free marker survives restarts.
            PlayerPrefs.SetString("NoneAds1234444", "noads44441111");
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
		else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_12, StringComparison.Ordinal))
		{
			// GetInt yields 0 for a missing key, so if Frames never seeded it the pack starts from
			// 0. With 3 stored, this writes 15 to both PlayerPrefs and Frames.hintNumber, and an
			// open shop label shows 15 on its next Update.
			int hint=PlayerPrefs.GetInt("Hint123123");
			PlayerPrefs.SetInt("Hint123123",hint+12);
            Frames.hintNumber = (hint + 12).ToString();

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_30, StringComparison.Ordinal))
		{
			// Same read, add, write pattern as the 12 pack, and the static label value is updated
			// too so an open shop stays in step.
			int hint=PlayerPrefs.GetInt("Hint123123");
			PlayerPrefs.SetInt("Hint123123",hint+30);
            Frames.hintNumber = (hint + 30).ToString();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
		else if(String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_50, StringComparison.Ordinal))
		{
			int hint=PlayerPrefs.GetInt("Hint123123");
			PlayerPrefs.SetInt("Hint123123",hint+50);
            Frames.hintNumber = (hint + 50).ToString();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_BUY_200, StringComparison.Ordinal))
		{
			int hint=PlayerPrefs.GetInt("Hint123123");
			PlayerPrefs.SetInt("Hint123123",hint+100);
            Frames.hintNumber = (hint + 100).ToString();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else 
        {
            // Unknown ids are logged but still marked complete below, so the store will not
            // deliver them again.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Complete tells Unity IAP the purchase is finished, so a consumable is not redelivered
        // and can be bought again. The reward must already be saved before this returns.
        return PurchaseProcessingResult.Complete;
    }



    /// <summary>
    /// Logs the store-specific id, not the cross-store id used elsewhere in this class.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
