/*
 * Checks and records which characters the current profile owns, based on the purchase items in the
 * profile's app info. An item with a Quantity above zero counts as owned. Owned names are stored
 * in PlayerPrefs under "OriginalCharacter" plus the account id. RedeemOriginalCharacter saves the
 * first owned item. If none is owned, it asks the server through ValtelorAPI.UpdateTickets for the
 * named item. It then refreshes the profile or app data from the reply and sends an analytic tag
 * for each outcome.
 */
using UnityEngine;
using Valtelor;
using System.Collections.Generic;

public class UnlockCharacter : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

	private void RedeemOriginalCharacter(string name) {

		bool characterSelected = false;

		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;

		List<PurchaseItemData> purchaseItems = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;
		PurchaseItemData lockedPurchaseItem = null;
		// The loop stops at the first owned item and saves it. A purchase is requested only when
		// no item is owned and some item's name matched.
		foreach(PurchaseItemData item in purchaseItems) {
			try{
				if(item.Name.Equals(name)){
					lockedPurchaseItem = item;
				}
				if(item.Quantity > 0) {
					PlayerPrefs.SetString("OriginalCharacter"+accountId, item.Name);
					characterSelected = true;
					break;
				}
			}catch( System.ArgumentException ) {
				continue;
			}
		}

		if(!characterSelected && lockedPurchaseItem != null) {
			RedeemCharacter(lockedPurchaseItem);
		}

	}
	
	private void RedeemCharacter(PurchaseItemData item) {
		
		if(item == null) {
			return;
		}
		
		// Items already owned are left alone, so only an item with zero or negative quantity
		// triggers a request.
		if(item.Quantity <= 0) {
			RedeemTickets(item);
		}

	}

	private void RedeemTickets(PurchaseItemData product) {
		
		TicketUpdateRequest request = new TicketUpdateRequest();
		request.ExternalData = new APILoadingData(false, false, true, string.Empty);
		request.ActionType = TicketActionType.PURCHASED;
		request.ObjectId = product.Id;
		request.ObjectType = TicketObjectType.APPLICATION;
		request.PurchaseType = product.PurchaseType;
		// The product travels with the request so that the error handler can read its Id back.
		request.InternalData = product;
		
		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		
		// A transport error shows an alert and records a failed purchase.
		request.OnRequestError += delegate (APIRequest obj){
			DialogManager.Instance.ShowAlert("Couldn't reach server");
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, obj.GetInternalData<PurchaseItemData>().Id);
		};
		
		request.OnRequestCompletion += delegate (APIRequest obj){
			// The reply shape depends on ReturnProfileResponse. A ProfileResponse replaces the
			// current profile, keeping its account id, even when the reply is not valid. Otherwise
			// an AppResponse is parsed into app data, but only when it is valid. When neither
			// shape parses, the reply is read as a DefaultGSONResponse message, and failing that a
			// generic format alert is shown. Every path that is not valid sends
			// Purchase_Item_Failed.
			if(request.ReturnProfileResponse) {
				ProfileResponse response = obj.GetResponse<ProfileResponse>();
				if(response != null) {
					MenuManager.Instance.profiles.UpdateProfile(new UserProfile(MenuManager.Instance.profiles.currentProfile.accountId, response.profileInfo, response.appInfo), true);
					
					if(response.valid) {
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Success, product.Id);
					}else {
						string message = response.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
					}
				}else {
					DefaultGSONResponse defaultGSONResponse = obj.GetResponse<DefaultGSONResponse>();
					if(defaultGSONResponse != null) {
						
						string message = defaultGSONResponse.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
						
					}else {
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
					}
				}
			}else {
				AppResponse response = obj.GetResponse<AppResponse>();
				if(response != null) {
					
					if(response.valid) {
						AppDataHelper appDataHelper = new AppDataHelper();
						appDataHelper.ParseAppResponse(response);
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Success, product.Id);
						
					}else {
						string message = response.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
						
					}
				}else {
					DefaultGSONResponse defaultGSONResponse = obj.GetResponse<DefaultGSONResponse>();
					if(defaultGSONResponse != null) {
						
						string message = defaultGSONResponse.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
						
					}else {
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, product.Id);
					}
				}
			}
		};
		
		ValtelorAPI.UpdateTickets(request);

		// Sent after UpdateTickets returns, in addition to the success or failure tag sent from
		// the handlers.
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item, product.Id);
		
	}

	/// <summary>
	/// Returns true for a saved name. Otherwise it saves the first owned item and returns true. It
	/// returns false when nothing is owned.
	/// </summary>
	public static bool IsOriginalCharacterSelected() {

		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;

		string originalCharacter = PlayerPrefs.GetString("OriginalCharacter"+accountId, string.Empty);
			
		if(!string.IsNullOrEmpty(originalCharacter))
			return true;

		List<PurchaseItemData> purchaseItems = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;

		foreach(PurchaseItemData item in purchaseItems) {
			try{

				if(item.Quantity > 0) {
					PlayerPrefs.SetString("OriginalCharacter"+accountId, item.Name);
					return true;
				}
			}catch( System.ArgumentException ) {
				continue;
			}
		}

		return false;

	}

	public static bool IsCharacterUnlocked(string name) {

		bool characterSelected = false;

		List<PurchaseItemData> purchaseItems = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;

		foreach(PurchaseItemData item in purchaseItems) {
			// The name match is exact and case-sensitive, and the item must also have a positive
			// quantity.
			if(item.Name.Equals(name) && item.Quantity > 0) {
				characterSelected = true;
				break;
			}
		}

		return characterSelected;

	}

	public static string GetFirstUnlockedCharacter() {

		string name = string.Empty;

		ZalvaZo.Character character = ZalvaZo.Character.Bundi;

		List<PurchaseItemData> purchaseItems = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;

		foreach(PurchaseItemData item in purchaseItems) {
			try{
				// Items whose name field does not parse, ignoring case, as a ZalvaZo.Character are
				// skipped. The first owned item that does parse returns its Name. If there is
				// none, the result is the empty string.
				character = (ZalvaZo.Character) System.Enum.Parse (typeof(ZalvaZo.Character), item.name, true );
			}catch( System.ArgumentException ) {
				continue;
			}

			if(item.Quantity > 0) {
				name = item.Name;
				break;
			}
		}

		return name;

	}

}
