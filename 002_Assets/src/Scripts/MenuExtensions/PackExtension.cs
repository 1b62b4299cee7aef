/*
 * Holds a game pack and runs a confirm-then-redeem flow for it. GetPack asks the user first. After
 * acceptance, GetPackAccepted either offers more tickets when the pack costs more than the profile
 * holds, or passes the pack to the caller's named callback through SendMessage.
 */
using UnityEngine;
using System.Collections;
using Valtelor;

public class PackExtension : MonoBehaviour
{
    /// <summary>
    /// Must be set through SetPack before GetPack runs, since the flow reads its cost.
    /// </summary>
    private DefaultGamePack packData;

    private void SetPack(DefaultGamePack pack)
    {
        this.packData = pack;
    }

    /// <summary>
    /// A cost of zero or less is presented as a free pack; otherwise the prompt names the cost and
    /// the ticket currency in lowercase.
    /// </summary>
    private void GetPack(string onPackPurchaseCallback)
    {
        string attemptString = string.Empty;
        if (this.packData.costToReedeem <= 0)
        {
            attemptString = string.Format("would you like to get this free pack?", this.packData.costToReedeem);
        }
        else
            attemptString = string.Format("would you like to use {0} {1} to get this pack?", this.packData.costToReedeem, MenuManager.Instance.AppSettings.TicketCurrencyString.ToLower());

        DialogManager.Instance.ShowConfirm(delegate(bool ok) { if (ok) StartCoroutine(GetPackAccepted(onPackPurchaseCallback)); }, "want this pack?", attemptString);
    }

    /// <summary>
    /// If the confirm dialog is still active, waits one frame before checking tickets.
    /// </summary>
    private IEnumerator GetPackAccepted(string onPackPurchaseCallback)
    {
        if (DialogManager.Instance.GetDialog<ConfirmDialog>().isActive())
            yield return 0;

        // A free pack always goes to the callback, while a paid pack needs ticketsAvailable to be
        // at least its cost.
        if(this.packData.costToReedeem > 0 && MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable < this.packData.costToReedeem)
        {
            ShowTicketPurchaseConfirm();
        }
        else
        {
            // SendMessage calls the method named by onPackPurchaseCallback on this GameObject's
            // components, with the pack as its argument.
            SendMessage(onPackPurchaseCallback, this.packData);
        }
    }

    public void IAPTickets()
    {
    }

    public void InAppPurchase(PurchaseItemData product)
    {
        IAPSingleton.Instance.purchaseScript.PurchaseProduct(product);
    }

    private IEnumerator WaitForConfirmToClose(bool getIAPTickets)
    {
        if (DialogManager.Instance.GetDialog<ConfirmDialog>().isActive())
            yield return 0;

        if (getIAPTickets)
            IAPTickets();
    }

    /// <summary>
    /// Answering yes opens the tickets dialog; answering no does nothing.
    /// </summary>
    private void ShowTicketPurchaseConfirm()
    {
        DialogManager.Instance.ShowConfirm(
            delegate(bool ok){
                if(ok){
                    DialogManager.Instance.ShowTicketsDialog();                    
                }
            }, 
            string.Format("Not Enough {0}!", MenuManager.Instance.AppSettings.TicketCurrencyString), 
            string.Format("Would you like to purchase more {0}?", MenuManager.Instance.AppSettings.TicketCurrencyString),
            false,
            "yes",
            "no");
    }
}
