using UnityEngine; // For debug
// IAP stuff
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Ralvelia
{
    /// <summary>
    /// Unity IAP listener for the four gem packs. The constructor starts initialization. Prices,
    /// the purchase outcome and the bought pack index are then read back through this object and
    /// its static fields.
    /// </summary>
    public class IAPManager : IStoreListener
    {
        private IStoreController controller;
        private IExtensionProvider extensions;

        // Define our products

        // In this case our products have the same identifier across both our platforms
        // It is recommended practice to use a different identifier for each platform, in case you ever need
        // to support a product on one platform that you do not wish to support on another
        public static string[] iap_ids = new string[] {
	        "com.ralvelia.pivotol.gems_1",
			"com.ralvelia.pivotol.gems_5",
	        "com.ralvelia.pivotol.gems_10",
	        "com.ralvelia.pivotol.gems_20"
        };

        /// <summary>
        /// Display prices, one slot per entry in iap_ids and in the same order. They stay empty
        /// until OnInitialized fills them.
        /// </summary>
        public static string[] iap_cost = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty };

        /// <summary>
        /// This is static, so it reflects the latest instance. It is cleared when construction
        /// starts or initialization fails, and set by OnInitialized.
        /// </summary>
        public static bool is_initialized = false;

        public RGame game;

        public IAPManager(RGame g)
        {
            game = g;
            Debug.Log("Defining IAP products");
            IAPManager.is_initialized = false;
            // Every pack is registered as consumable, so the same pack can be bought again.
            var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());

            for (int i = 0; i < iap_ids.Length; i++) { 
                builder.AddProduct (iap_ids [i], ProductType.Consumable);
            }

            // Now we're ready to initialize Unity IAP.
            UnityPurchasing.Initialize (this, builder);
        }

		/// <summary>
		/// An out-of-range index gives an empty string rather than throwing.
		/// </summary>
		public string GetIAPCost(int idx) {
			if (idx >= 0 && idx < iap_cost.Length) {
				return iap_cost [idx];
			}
			return string.Empty;
		}

        //
        // --- IStoreListener
        //

        public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
        {
            IAPManager.is_initialized = true;

            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("IAP is now initialized");

            // Overall Purchasing system, configured with products for this application.
            this.controller = controller;
            // Store specific subsystem, for accessing device-specific store features.
            this.extensions = extensions;   

            int idx = 0;
            for (int i = 0; i < 4; i++)
            {
                iap_cost[i] = game.iap_cost[i].ToString();
            }

			// Slots are filled in the order controller.products.all lists products. The bound
			// check skips any product past the fourth, though idx keeps counting.
			try
			{
				foreach (var prod in controller.products.all) {
					if (idx < iap_cost.Length) {
						iap_cost [idx] = prod.metadata.localizedPriceString;
						// Keeps only digits, commas and periods, so a price of "$0.99" shows as
						// "0.99".
						iap_cost[idx] = RUtility.StringNumberOnly(iap_cost[idx]);
					}
					idx++;
					Debug.Log ("Found a product: " + prod.definition.id +
					" Price? " + prod.metadata.localizedPriceString +
					" Title? " + prod.metadata.localizedTitle);
				}
			}
			catch
			{
				// Any failure replaces all four slots with size labels, including prices already
				// written.
				iap_cost[0] = "TINY";
				iap_cost[1] = "SMALL";
				iap_cost[2] = "MEDIUM";
				iap_cost[3] = "LARGE";
				Debug.Log ("Caught exception while converted IAP costs");
			}
		}

        /// <summary>
        /// Checks the stored references, not the static is_initialized flag.
        /// </summary>
        private bool IsInitialized ()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return this.controller != null && this.extensions != null;
        }

        public void OnInitializeFailed (InitializationFailureReason error)
        {
            IAPManager.is_initialized = false;
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("Failed to initialized IAP: " +  error);
        }

        /// <summary>
        /// Both paths return Complete, so Unity IAP treats the transaction as finished either way.
        /// The game learns the outcome from iap_status and GetPurchaseIdx.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            bool validPurchase = true; // Presume valid for platforms with no R.V.

            // Prepare the validator with the secrets we prepared in the Editor
            // obfuscation window.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                AppleTangle.Data(), Application.identifier);

            // Only IAPSecurityException marks the receipt invalid; any other exception from
            // Validate leaves this method.
            try {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result) {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                }
            } catch (IAPSecurityException) {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            if (!validPurchase) {
                game.iap_status = IAPStatus.FAILED;
                purchase_idx = -1;
                return PurchaseProcessingResult.Complete;
            }

            Debug.Log("Purchase succeeded: " + e.purchasedProduct.definition.id);
            game.iap_status = IAPStatus.SUCCEEDED;
            // Stays -1 if the product id is not in iap_ids, even though the status is SUCCEEDED.
            purchase_idx = -1;

            for (int i = 0; i < iap_ids.Length; i++) {
                if (iap_ids [i] == e.purchasedProduct.definition.id) {
                    purchase_idx = i;
                }
            }

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// -1 means no pack; otherwise it is an index into iap_ids. Only ProcessPurchase sets it.
        /// </summary>
        private int purchase_idx = -1;

        public int GetPurchaseIdx() {
            return purchase_idx;
        }

        /// <summary>
        /// purchase_idx is left unchanged here.
        /// </summary>
        public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
        {
            game.iap_status = IAPStatus.FAILED;
            Debug.Log("A purchase has failed: " + i.definition.id + " for reason: " + p.ToString());
        }

        /// <summary>
        /// Requires OnInitialized to have run, since controller is only assigned there.
        /// </summary>
        public void InitiatePurchase(int idx)
        {
            if (idx >= 0 && idx < iap_ids.Length) { 
                controller.InitiatePurchase(iap_ids[idx]);
            } else {
                Debug.LogError ("Tried to purchase an invalid idx: " + idx);
            }
        }
    }
}
