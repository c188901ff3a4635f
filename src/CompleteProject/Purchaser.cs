using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Receives the 25 stars granted by the stars_25 product.
        /// </summary>
        public StarsScript starsManager;

        // Unity IAP objects 
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        // General product identifiers for the consumable products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store.
        public static string kProductIDConsumableA = "no_ads";
        public static string kProductIDConsumableB = "stars_25";



        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
        /// <summary>
        /// Restore callback is cached in a static field, so every restore call reuses the same
        /// delegate.
        /// </summary>
        static System.Action<bool> restoreCallback;
        void Awake()
        {
           
        }
        void Start()
        {
            
            // Controller is static, so a second Purchaser instance in a later scene does not
            // initialize again.
            if (m_StoreController == null)
            {
                // ... begin connecting to Unity Purchasing.
                InitializePurchasing();
            }
        }

        // Returns the Unity Purchasing Controller
        public static IStoreController GetController()
        {
            return m_StoreController;
        }


        // Returns the Unity Purchasing Provider
        public static IExtensionProvider GetProvider()
        {
            return m_StoreExtensionProvider;
        }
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
            builder.AddProduct( kProductIDConsumableA,ProductType.Consumable);
            builder.AddProduct( kProductIDConsumableB,ProductType.Consumable);
            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Both references are set together in OnInitialized, so a failed init leaves purchases and
        /// restores unavailable.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        /// <summary>
        /// Only identifiers added to the builder can be found; an unknown id is logged and nothing
        /// is bought.
        /// </summary>
        public void BuyConsumable(string id)
        {
            
            BuyProductID(id);
        }
        private void BuyProductID(string productId)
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


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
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
                apple.RestoreTransactions(restoreCallback ?? (restoreCallback = (bool result) => { 
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                } ));
                
            }
            // Otherwise ...
            else
            {
                // ... we are not running on an Apple device. No work is necessary to restore purchases.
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


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Receipts are checked with CrossPlatformValidator using Google Play and Apple tangle data
        /// and the app identifier; only a receipt that fails validation with IAPSecurityException
        /// withholds the reward.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            bool validPurchase = true;
            var validator = new CrossPlatformValidator(
                GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        // Reads the Google Play receipt envelope: Store and Payload, then the
                        // inner json and signature fields; the values are not used after this.
                        var receiptWrapper = (Dictionary<string, object>)MiniJson.JsonDecode(args.purchasedProduct.receipt);
                        string storeName = (string)receiptWrapper["Store"];
                        string payload = (string)receiptWrapper["Payload"];
                        var payloadDetails = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                        string receiptJson = (string)payloadDetails["json"];
                        string receiptSignature = (string)payloadDetails["signature"];
                    }
                }
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            
            // Products are granted by exact, case-sensitive id match.
            if (validPurchase)
            {
                if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableA, StringComparison.Ordinal))
                {
                    // The no-ads flag is persisted so it survives restarts, and the static flag
                    // stops ads this session.
                    PlayerPrefs.SetInt("noads", 1);
                    ScoreManagerScript.canShowAds = false;
                    // Buttons and the ads manager are looked up by name at purchase time, so a
                    // scene without them simply skips that step.
                    if (GameObject.Find("remove_ads"))
                    {
                        GameObject.Find("remove_ads").SetActive(false);
                    }
                    
					if(GameObject.Find("VIDEOREWARD"))
					{
						GameObject.Find("VIDEOREWARD").GetComponent<AdsManagerScript>().HideBanner();
					}
                }
                 
                else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumableB, StringComparison.Ordinal))
                {
                    starsManager.MyStars += 25;
                }
                else
                { 
                    MonoBehaviour.print("yatta FAIL");
                }
            }
        
            // Complete is returned even for invalid receipts, so the store does not deliver the
            // transaction again.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// A failed purchase only logs; no reward or state changes.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
    }
}
