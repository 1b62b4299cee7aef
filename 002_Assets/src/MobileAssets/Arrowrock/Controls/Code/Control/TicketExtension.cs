/*
 * Handles "GetItem" messages by confirming the acquisition with the player, checking the ticket
 * balance and then forwarding the item to a named callback method. The message handler stores the
 * item in itemData and builds a prompt from its price. An accepted prompt starts a coroutine that
 * reads itemData again. If the balance is too low it offers the tickets dialog; otherwise it calls
 * the callback through SendMessage with the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TicketExtension : MonoBehaviour 
{
    MessageListener messageListener;

    /// <summary>
    /// Set by each GetItem message and read later by the coroutine, so a second message before
    /// acceptance replaces it.
    /// </summary>
    PurchaseItemData itemData;
    
    void Start()
    {
        messageListener = GetComponent<MessageListener>();
        messageListener.AddMessageAction("GetItem", GetItem);
    }

    void GetItem(MessageParams message)
    {
        itemData = message.GetParameter<PurchaseItemData>("item");
        GetItem(message.GetParameter<string>("callback"), message.GetParameter<string>("itemType"));
    }
  
    void SetItem(PurchaseItemData toPurchase)
    {
        itemData = toPurchase;
    }   
    
    void GetItem(string onItemPurchaseCallback, string itemType)
    {
        string confirmMesg = string.Empty;
        int price = 0;

        // An empty Price counts as free; a non-numeric one makes int.Parse throw.
        if(!string.IsNullOrEmpty(itemData.Price))
        {
            price = int.Parse(itemData.Price);
        }

        if(price <= 0)
        {
            confirmMesg = string.Format("would you like to get this free {1}?", price, itemType);
        }
        else
        {
            // Example: Price "30", currency "Tickets", item type "hat" gives "would you like to
            // use 30 tickets to get this hat?".
            confirmMesg =
                string.Format(
                    "would you like to use {0} {1} to get this {2}?", 
                    price, 
                    MenuManager.Instance.AppSettings.TicketCurrencyString.ToLower(), 
                    itemType);
        }
        
        ConfirmDialog.ConfirmResponse op = delegate(bool ok) 
        {
            if(ok)
                StartCoroutine(GetItemAccepted(onItemPurchaseCallback));
        };
        
        DialogManager.Instance.ShowConfirm( op, 
                                            string.Format("want this {0}?", itemType), 
                                            confirmMesg);
    }
    
    IEnumerator GetItemAccepted(string onItemPurchaseCallback)
    {
        int price = 0;

        if(!string.IsNullOrEmpty(itemData.Price))
        {
            price = int.Parse(itemData.Price);
        }

        // Yields a single frame if the confirm dialog is still active, then continues.
        if(DialogManager.Instance.GetDialog<ConfirmDialog>().isActive())
            yield return 0;
        
        // Example: price 30 with 20 tickets available shows the purchase prompt instead of
        // granting the item.
        if(price > 0 && MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable < price)
        {
            ShowTicketPurchaseConfirm();
        }
        else
        {
            // Calls the method named by the message's callback on this GameObject's components,
            // passing the item.
            SendMessage(onItemPurchaseCallback, itemData);
        }
    }
    
    public void IAPTickets()
    {
    }
    
    public void InAppPurchase(PurchaseItemData product)
    {
        IAPSingleton.Instance.purchaseScript.PurchaseProduct(product);
    }   
    
    IEnumerator WaitForConfirmToClose(bool getIAPTickets)
    {
        if(DialogManager.Instance.GetDialog<ConfirmDialog>().isActive())
            yield return 0;
        
        if(getIAPTickets)
            IAPTickets();
    }   
    
    
    void ShowTicketPurchaseConfirm()
    {
        ConfirmDialog.ConfirmResponse op = delegate(bool ok) 
        {
            if(ok)
                DialogManager.Instance.ShowTicketsDialog();
        };

        DialogManager.Instance.ShowConfirm( op, 
                                            string.Format("Not Enough {0}!", MenuManager.Instance.AppSettings.TicketCurrencyString), 
                                            string.Format("Would you like to purchase more {0}?", MenuManager.Instance.AppSettings.TicketCurrencyString),
                                            false, "yes", "no");
    }
}
