/*
 * Runs Google Play in-app billing through the Prime31 plugin for the ids in
 * GameConfigs2018.mee.inappIds_All. Awake marks each one-time product with an "<id>onetime"
 * PlayerPrefs key and Start initializes billing. The billing-supported event starts an inventory
 * query that caches prices and restores or consumes owned items. Products without the onetime key
 * are consumed before they are delivered, while one-time products are marked "<id>given" and their
 * buttons are locked. Each delivery is sent as an InappSuccessCallBacks message on this
 * GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class Zenritro_IABManager : MonoBehaviour
{

	/// <summary>
	/// Key passed to GoogleIAB.init in Start, so it must be set before Start runs.
	/// </summary>
	public static string AndroidPublicKey = string.Empty;
	public static Zenritro_IABManager mee;



	/// <summary>
	/// Id from the last BUY call, read by purchaseFailedEvent to decide whether to offer
	/// extraPaymentID.
	/// </summary>
	static string tempBuingThis = string.Empty;
	/// <summary>
	/// Extra product added to every inventory query and offered when the purchase of
	/// inappIds_All[5] is cancelled.
	/// </summary>
	public static string extraPaymentID = "com.timuzsolutions.wingsuitsimulator3d.75discount";
	Prime31.GooglePurchase temppurchaseToconsume;


	#region Awake

	void Awake ()
	{  
		mee = this;
		// These checks only show a warning toast; Awake continues either way.
		if (GameConfigs2018.mee.inappIds_All == null || GameConfigs2018.mee.inappIds_All.Length == 0) {
			Zenritro_Utils2018.jarToast ("Inaap IDs not added.!"); 
		}

		if (GameConfigs2018.mee.inappIds_All.Length < GameConfigs2018.mee.inappIds_Buy_OneTimeOnly.Length) {
			Zenritro_Utils2018.jarToast ("All Inapps array should have all BuyOneTime ids"); 
		}


		for (int i = 0; i < GameConfigs2018.mee.inappIds_Buy_OneTimeOnly.Length; i++) {
			if (Array.IndexOf (GameConfigs2018.mee.inappIds_All, GameConfigs2018.mee.inappIds_Buy_OneTimeOnly [i]) < 0 ||
			    string.IsNullOrEmpty (GameConfigs2018.mee.inappIds_Buy_OneTimeOnly [i])) {
				Zenritro_Utils2018.jarToast ("inappIds_All not contain OneTime IDs or Empty IDs"); 
			} else {				
				// The "onetime" key alone decides whether a product is delivered once or consumed.
				// Ids that are empty or missing from inappIds_All get no key and are treated as
				// consumables.
				PlayerPrefs.SetInt (GameConfigs2018.mee.inappIds_Buy_OneTimeOnly [i] + "onetime", 1);
			}  
		}

	}
	#endregion


	#region StartEvents
	void Start ()
	{
		Prime31.GoogleIAB.init (AndroidPublicKey);

	}
	#endregion


	#region events
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops the static billing events from calling
	/// a disabled manager.
	/// </summary>
	void OnEnable ()
	{
		// Listen to all billing-related events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable ()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	#endregion




	#region events

	void billingSupportedEvent ()
	{
		Debug.Log ("billingSupportedEvent");

		// The inventory is queried only after billing is confirmed as supported.
		queryInventory ();
	}

	public void queryInventory ()
	{
		string[] fasfds = GameConfigs2018.mee.inappIds_All;

		// Array.Resize builds a new array and assigns it to the local variable, so the config
		// array keeps its size; for example, six ids become a query of seven.
		Array.Resize (ref fasfds, fasfds.Length + 1);
		fasfds [fasfds.Length - 1] = extraPaymentID;

		Prime31.GoogleIAB.queryInventory (fasfds);
	}



	public void BUY (int indx)
	{
		// Stored so the failure handler can tell which product was cancelled.
		tempBuingThis = GameConfigs2018.mee.inappIds_All [indx]; 

		Prime31.GoogleIAB.purchaseProduct (GameConfigs2018.mee.inappIds_All [indx], 2018);
	}



	void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent: " + error);


		Zenritro_Utils2018.jarToast ("IAB billing support error=" + error);
	}

	void queryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log (string.Format ("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Prime31.Utils.logObject (purchases);
		Prime31.Utils.logObject (skus);

		foreach (GoogleSkuInfo product in skus) {
			// Each product caches three PlayerPrefs strings: "<id>" holds the display price,
			// "<id>currency" the currency code and "<id>amount" the price in micros as text.
			PlayerPrefs.SetString (product.productId, product.price);
			PlayerPrefs.SetString (product.productId + "currency", product.priceCurrencyCode);
			PlayerPrefs.SetString (product.productId + "amount", product.priceAmountMicros.ToString ());
		}

		foreach (GooglePurchase item in purchases) {
			// An owned one-time product without the "given" key is delivered again through
			// purchaseSucceededEvent; either way its button is locked.
			if (PlayerPrefs.HasKey (item.productId + "onetime")) {// not consumbale
				if (!PlayerPrefs.HasKey (item.productId + "given")) {// but not initiated
					Zenritro_Utils2018.jarToast ("Purchase restored..!");
					purchaseSucceededEvent (item);
				}
				InappButtonLocker.lockMyButton (item.productId);
			} else {
				// An owned product without the onetime key means an earlier consume did not
				// finish, so consuming it now delivers it through consumePurchaseSucceededEvent.
				Zenritro_Utils2018.jarToast ("last time failed consumable try again \n "+ item.productId, true);
				temppurchaseToconsume = item;
				GoogleIAB.consumeProduct (item.productId);
			}
		}

		InappButtonLocker.lockMyButton (string.Empty);
	}

	void queryInventoryFailedEvent (string error)
	{
		Debug.Log ("queryInventoryFailedEvent: " + error);
	}
	#endregion




	#region events
	void purchaseCompleteAwaitingVerificationEvent (string purchaseData, string signature)
	{// completed but not yet checked whether its MyPurchaseee ?
		Debug.Log ("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	void purchaseSucceededEvent (GooglePurchase purchase)
	{// My Purchased Completed !! but Have not yet consumbed or given the item.!
		Debug.Log ("purchaseSucceededEvent: " + purchase);
		// One-time products are delivered at once and marked "given" so the inventory query does
		// not deliver them again.
		if (PlayerPrefs.HasKey (purchase.productId + "onetime")) {// if its Non-consumbale
			Zenritro_Utils2018.jarToast ("Only One Time Buy", true);
			PlayerPrefs.SetInt (purchase.productId + "given", 1);
			SendMessage ("InappSuccessCallBacks", purchase);
			InappButtonLocker.lockMyButton (purchase.productId);
		} else {
			// Other products are consumed first; delivery waits for consumePurchaseSucceededEvent.
			temppurchaseToconsume = purchase;
			GoogleIAB.consumeProduct (purchase.productId);
		}
	}

	void purchaseFailedEvent (string error, int response)
	{
		Debug.Log ("purchaseFailedEvent: " + error + ", response: " + response);
		// A cancellation is detected by response -1005 or by the error text. This line reads
		// inappIds_All[5], so that array needs at least six entries.
		if (response == -1005 || error.Contains ("User cancelled")) {
			Debug.Log ("tempBuingThis=" + tempBuingThis + " GameConfigs2018.mee.inappIds_All[5]"+ GameConfigs2018.mee.inappIds_All[5]);
			if (tempBuingThis == GameConfigs2018.mee.inappIds_All[5]) {// Zero Based
				// tempBuingThis now holds extraPaymentID, so a cancelled extra offer no longer
				// matches inappIds_All[5] and is not offered again.
				tempBuingThis = extraPaymentID;
				Prime31.GoogleIAB.purchaseProduct (extraPaymentID, 2018);
			}
		}

	}

	void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
		temppurchaseToconsume = null;
		// Products are delivered only after the consume succeeds, so a failed consume leaves the
		// item owned for the next inventory query.
		SendMessage ("InappSuccessCallBacks", purchase);
	}

	void consumePurchaseFailedEvent (string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
		Zenritro_Utils2018.jarToast ("consumeFailed=" + error);
		// the purchase stays in the inventory and is consumed and delivered on the next inventory query
		temppurchaseToconsume = null;
	}
	#endregion






	/// <summary>
	/// Target class's specified purchase indexxZeroBased based procurement.
	/// </summary>
	/// <param name="indexxZeroBased">Indexx zero based.</param>
	public static void AlreadyBoughtFromGame(int indexxZeroBased)
	{
        // Out-of-range indexes only show a toast.
        if ( indexxZeroBased > -1 && indexxZeroBased < GameConfigs2018.mee.inappIds_All.Length){

			Debug.Log("AlreadyBoughtFromGame=" + GameConfigs2018.mee.inappIds_All[indexxZeroBased]);

			// Only one-time products are granted here; for any other valid index the method does
			// nothing.
			if (PlayerPrefs.HasKey(GameConfigs2018.mee.inappIds_All[indexxZeroBased] + "onetime")) {// not consumbale

				// A purchase object is built with only productId set, so receivers of
				// InappSuccessCallBacks get no order or token data.
				Prime31.GooglePurchase a = new Prime31.GooglePurchase(new System.Collections.Generic.Dictionary<string, object>());

				a.productId = GameConfigs2018.mee.inappIds_All[indexxZeroBased];

				PlayerPrefs.SetInt(a.productId + "given", 1);

				// Set before the message is sent, so it is already true when InappSuccessCallBacks
				// runs.
				GameConfigs2018.fromPromo = true;



				mee.SendMessage("InappSuccessCallBacks", a);

                 

			}


		}
		else{
			Zenritro_Utils2018.jarToast("Cannot unlock from game="+indexxZeroBased);
		}
	}

}
