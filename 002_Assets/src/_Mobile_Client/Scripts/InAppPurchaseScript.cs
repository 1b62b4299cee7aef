/*
 * Loads the in-app purchase items for the current profile, fetches store data for them, and turns
 * completed store purchases into ticket-update requests to the server. Start picks Amazon or
 * Google Play by the Amazon build flag and subscribes to that store's static events. Init then
 * reads the store's items into current and builds productRequestList from their purchase codes. It
 * then either asks Amazon for item data or, on Google, copies the items into products after a
 * delay. Both fetch paths end in ProductListReturned, and purchase callbacks from either store go
 * to ProductPurchased, which looks the code up in products, so a completed fetch must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

public class InAppPurchaseScript : MonoBehaviour
{
	private List<PurchaseItemData> current;
	public List<PurchaseItemData> products = new List<PurchaseItemData>();
	private List<string> productRequestList = new List<string>();

	public event Action onProductsReceived;

	public bool FetchingProducts { get; set; }

	public bool AbleToPurchaseProducts { get; set; }

	private void Start()
	{
		// Only one store's events are attached, chosen by the same flag that Init and
		// PurchaseProduct check.
		if (MenuManager.Instance.AppSettings.AmazonBuild)
		{
			AmazonIAPManager.itemDataRequestFinishedEvent += ReceivedProductList;
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailed;
			AmazonIAPManager.purchaseFailedEvent += PurchaseFailed;
			AmazonIAPManager.purchaseSuccessfulEvent += PurchaseSuccessful;
		}
		else
		{
			IABAndroidManager.billingSupportedEvent += billingSupported;
			IABAndroidManager.purchaseCancelledEvent += PurchaseCanceled;
			IABAndroidManager.purchaseFailedEvent += PurchaseFailed;
			IABAndroidManager.purchaseSucceededEvent += PurchaseSuccessful;
			IABAndroid.init(MenuManager.Instance.AppSettings.AndroidPublicKey);
		}
	}

	private void OnEnable()
	{

	}

	private void OnDestroy()
	{
		// Both stores' handlers are detached whichever set Start attached, so no static event
		// keeps pointing at this destroyed component.
		AmazonIAPManager.itemDataRequestFinishedEvent -= ReceivedProductList;
		AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailed;
		AmazonIAPManager.purchaseFailedEvent -= PurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent -= PurchaseSuccessful;

		IABAndroidManager.billingSupportedEvent -= billingSupported;
		IABAndroidManager.purchaseCancelledEvent -= PurchaseCanceled;
		IABAndroidManager.purchaseFailedEvent -= PurchaseFailed;
		IABAndroidManager.purchaseSucceededEvent -= PurchaseSuccessful;
	}

	private void GetProductList()
	{
		Debug.Log("Initializing product list...");
		if (MenuManager.Instance.AppSettings.AmazonBuild)
		{
			current = MenuManager.Instance.profiles.currentProfile.appInfo.GetPurchaseItemsByType(Valtelor.PurchaseType.AMAZON);
		}
		else
		{
			current = MenuManager.Instance.profiles.currentProfile.appInfo.GetPurchaseItemsByType(Valtelor.PurchaseType.GOOGLE);
		}
	}

	/// <summary>
	/// Callers must run this before any purchase completes, because ProductPurchased searches the
	/// products list that this fills.
	/// </summary>
	public void Init(bool showLoading, bool allowBanner)
	{
		products.Clear();

		GetProductList();
		GenerateRequestList();

		// With no usable purchase codes nothing is requested, FetchingProducts keeps its old
		// value, and no loading dialog is shown.
		if (productRequestList.Count == 0) return;

		if (MenuManager.Instance.AppSettings.AmazonBuild)
		{
			AmazonIAP.initiateItemDataRequest(productRequestList.ToArray());
		}
		else
		{
			// Google Play item data is not queried from the store; the coroutine copies matching
			// entries out of current after a wait.
			StartCoroutine(FakeAndroidProductFetch());
		}

		// This is set after the request starts. On the Google path the coroutine first waits three
		// seconds, and only then does ProductListReturned clear the flag.
		if (current != null) FetchingProducts = true;

		if (showLoading) DialogManager.Instance.ShowLoading(true, true, allowBanner, "searching for products");
	}

	private void StartAndroid()
	{
	}

	private void GenerateRequestList()
	{
		Debug.Log("Generating product request list...");

		// A null current skips the rebuild, so productRequestList keeps the codes from the
		// previous call.
		if (current == null)
		{
			Debug.LogError("ProductList was null! This should only occur on a Windows build.");
			return;
		}

		productRequestList.Clear();
		foreach (PurchaseItemData p in current)
		{
			// Items without a purchase code are skipped; for example, codes "a", "" and "b" give
			// the list ["a", "b"].
			if (string.IsNullOrEmpty(p.PurchaseCode)) continue;

			productRequestList.Add(p.PurchaseCode);
		}
	}

	private IEnumerator FakeAndroidProductFetch()
	{
		yield return new WaitForSeconds(3);

		// Uses the same filter as GenerateRequestList, so products holds exactly the items whose
		// codes would have been requested.
		foreach (PurchaseItemData p in current)
		{
			if (string.IsNullOrEmpty(p.PurchaseCode)) continue;

			products.Add(p);
		}

		// The hide handler is added just before ProductListReturned invokes the event and then
		// clears it. The loading dialog from Init therefore closes once, and repeated fetches do
		// not stack handlers.
		onProductsReceived += () => { DialogManager.Instance.HideDialog<LoadingDialog>(); };

		ProductListReturned(null);
	}

	private void itemDataRequestFailed()
	{
		Debug.Log("Product list request failed.");
		ProductListReturned("We were unable to get any products from Amazon. Please try again later.");
		// An Amazon item-data failure shows an alert through ProductListReturned and marks
		// purchasing as unavailable.
		AbleToPurchaseProducts = false;
	}

	/// <summary>
	/// Each product takes its description, price, title and icon from Amazon. Id, Tickets, Quantity
	/// and PurchaseLimit are copied from the entry in current whose PurchaseCode equals the
	/// returned SKU.
	/// </summary>
	private void ReceivedProductList(List<string> unavailableSKUs, List<AmazonItem> allProducts)
	{
		// Ignored outside Amazon builds, where products comes from FakeAndroidProductFetch.
		if (!MenuManager.Instance.AppSettings.AmazonBuild) return;

		products.Clear();

		foreach (AmazonItem product in allProducts)
		{
			PurchaseItemData previous = current.Find(obj => obj.PurchaseCode == product.sku);

			PurchaseItemData data = new PurchaseItemData();
			data.Id = previous.Id;
			data.Tickets = previous.Tickets;
			data.Description = product.description;
			data.Price = product.price;
			data.PurchaseCode = product.sku;
			data.Name = product.title;
			data.image.thumbnailURL = product.smallIconUrl;
			data.PurchaseType = Valtelor.PurchaseType.AMAZON;
			data.Quantity = previous.Quantity;
			data.PurchaseLimit = previous.PurchaseLimit;

			products.Add(data);
		}
		ProductListReturned(null);
	}

	private void PurchaseSuccessful(AmazonReceipt receipt)
	{
		ProductPurchased(receipt.sku);
	}

	private void PurchaseFailed(string product, string devPayload)
	{
		Debug.Log("Product purchase failed...");
		// Purchase failures reuse ProductListReturned, so they also clear FetchingProducts when
		// they show the alert.
		ProductListReturned("We were unable to purchase your product at this time. Please try again later.");
	}

	private void billingSupported(bool response)
	{
		// Google's billing check alone decides AbleToPurchaseProducts on that store.
		AbleToPurchaseProducts = response;
	}

	private void PurchaseSuccessful(string productSuccessful)
	{
		ProductPurchased(productSuccessful);
	}

	/// <summary>
	/// A cancelled Google purchase shows nothing and changes no state.
	/// </summary>
	private void PurchaseCanceled(string productCanceled)
	{
	}

	private void PurchaseFailed(string productFailed)
	{
		Debug.Log("Product purchase failed: " + productFailed);
		ProductListReturned("We were unable to purchase your product at this time. Please try again later.");
	}

	/// <summary>
	/// A null message means success: onProductsReceived runs once and is then cleared, so each
	/// subscriber fires for a single fetch. A non-null message is shown as an alert and leaves the
	/// subscribers in place for a later success.
	/// </summary>
	private void ProductListReturned(string message)
	{
		Debug.Log("Product list returned...");
		FetchingProducts = false;

		if (message != null)
		{
			DialogManager.Instance.ShowAlert("In-App Purchases", message);
		}
		else
		{
			if (onProductsReceived != null)
				onProductsReceived();

			onProductsReceived = null;
		}
	}

	/// <summary>
	/// Only passes the purchase code to the store. The outcome comes back through the success or
	/// failure events subscribed in Start.
	/// </summary>
	public void PurchaseProduct(PurchaseItemData P)
	{
		string id = string.Empty;

		id = P.PurchaseCode;

		Debug.Log("Attempting to purchase: " + id);

		if (MenuManager.Instance.AppSettings.AmazonBuild)
		{
			Debug.Log("Contacting Amazon to purchase: " + id);
			AmazonIAP.initiatePurchaseRequest(id);
		}
		else
		{
			Debug.Log("Contacting Google Play to purchase: " + id);
			IABAndroid.purchaseProduct(id);
		}
	}

	/// <summary>
	/// Skips every store and treats the identifier as already purchased.
	/// </summary>
	private void PurchaseProductPC(string productIdentifier)
	{
		ProductPurchased(productIdentifier);
	}

	/// <summary>
	/// Builds a ticket-update request for the bought item and hooks dialogs and analytics to its
	/// lifecycle. It then sends the request and a purchase analytic.
	/// </summary>
	private void ProductPurchased(string identifier)
	{
		Debug.Log("Product was successfully purchased: " + identifier);

		// The lookup is in products, not current, so the code must be in the most recently fetched
		// list.
		PurchaseItemData data = products.Find(obj => obj.PurchaseCode == identifier);

		Valtelor.TicketUpdateRequest request = new Valtelor.TicketUpdateRequest();
		request.ExternalData = new APILoadingData(true, true, false, "purchasing...");
		request.ActionType = Valtelor.TicketActionType.PURCHASED;
		// An item with zero Tickets is recorded as an application purchase; any other count, such
		// as 5, is recorded as a ticket purchase.
		if (data.Tickets == 0)
		{
			request.ObjectType = Valtelor.TicketObjectType.APPLICATION;
		}
		else
		{
			request.ObjectType = Valtelor.TicketObjectType.TICKETS;
		}
		request.PurchaseType = data.PurchaseType;
		request.ObjectId = data.Id;
		// The item rides along as InternalData so that every callback can read its Id back with
		// GetInternalData for analytics.
		request.InternalData = data;

		request.OnRequestBegin += obj => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		request.OnRequestError += obj =>
			{
				DialogManager.Instance.ShowAlert("Couldn't reach server");

				PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();
				
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
			};
		request.OnRequestCompletion += obj =>
			{
				Debug.Log(obj.Response);

				TicketUpdateRequest ticketRequest = obj as TicketUpdateRequest;

				// ReturnProfileResponse decides how the response is read: either as a
				// ProfileResponse that replaces the stored profile, or as an AppResponse passed to
				// AppDataHelper. If the response is null, it falls back to DefaultGSONResponse for
				// a message, or to a format-error alert. Every branch that is not a success sends
				// the failed-purchase analytic.
				if (ticketRequest.ReturnProfileResponse)
				{
					ProfileResponse profileResponse = obj.GetResponse<ProfileResponse>();

					if (profileResponse != null)
					{
						if (profileResponse.valid)
						{
							// Rebuilds the profile from the current account id plus the profile
							// and app info the server returned.
							MenuManager.Instance.profiles.UpdateProfile(new UserProfile(MenuManager.Instance.profiles.currentProfile.accountId, profileResponse.profileInfo, profileResponse.appInfo), true);

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Success, internalData.Id);

							DialogManager.Instance.ShowAlert("Thank you!", "Your purchase was successful!");
						}
						else
						{
							string message = profileResponse.message;
							if (message != null && message.Length > 0)
							{
								DialogManager.Instance.ShowAlert(message);
							}

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
					}
					else
					{
						DefaultGSONResponse response = obj.GetResponse<DefaultGSONResponse>();

						if (response != null)
						{
							string message = response.message;
							if (message != null && message.Length > 0)
							{
								DialogManager.Instance.ShowAlert(message);
							}

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
						else
						{
							DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
					}
				}
				else
				{
					AppResponse response = obj.GetResponse<AppResponse>();

					if (response != null)
					{
						if (response.valid)
						{
							AppDataHelper helper = new AppDataHelper();
							helper.ParseAppResponse(response);

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Success, internalData.Id);

							DialogManager.Instance.ShowAlert("Thank you!", "Your purchase was successful!");
						}
						else
						{
							string message = response.message;
							if (message != null && message.Length > 0)
							{
								DialogManager.Instance.ShowAlert(message);
							}

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
					}
					else
					{
						DefaultGSONResponse response2 = obj.GetResponse<DefaultGSONResponse>();

						if (response2 != null)
						{
							string message = response2.message;
							if (message != null && message.Length > 0)
							{
								DialogManager.Instance.ShowAlert(message);
							}

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
						else
						{
							DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");

							PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();

							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.Id);
						}
					}
				}
			};

		// The request is queued before the purchase analytic is sent; both use the item's Id.
		ValtelorAPI.UpdateTickets(request);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets, data.Id);
	}
}
