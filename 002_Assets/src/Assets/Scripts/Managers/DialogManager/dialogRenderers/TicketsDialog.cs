/*
 * Shows a modal list of ticket products and starts a purchase for the one the player picks.
 * DialogManager drives it through the IDialogRenderer members. setActive(true) runs Init, which
 * links the layout rects, looks up the skin styles and starts a product fetch unless one is
 * already running. Draw then opens the window on each GUI pass, and DrawWindow fills it from the
 * purchase script's product list. A row's price button opens a confirmation, and PurchaseProduct
 * is called only when that answer is yes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

/// <summary>
/// "Not Enough tickets! Would you like to purchase more?": lists the ticket products of the store and buys one
/// through the in-app purchase script (as the currency tab of the shop does).
/// </summary>
public class TicketsDialog : MonoBehaviour, IDialogRenderer
{
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect titleRect;
    public ARRect rowNameRect;
    public ARRect rowButtonRect;
    public ARRect closeButtonRect;

    private GUIStyle overlayStyle;
    private GUIStyle dialogStyle;
    private GUIStyle titleStyle;
    private GUIStyle textStyle;

    private InAppPurchaseScript inApp;

    /// <summary>
    /// Reported by isActive and set through setActive; the close button clears it.
    /// </summary>
    private bool dialogActive = false;
    private int depth = 0;

    #region IDialogRenderer implementation

    public int getDialogId()
    {
        // Also the id of the GUI window that Draw opens, so it has to differ from the other dialog
        // window ids.
        return 214;
    }

    public bool isActive()
    {
        return this.dialogActive;
    }

    public void setActive(bool active)
    {
        this.dialogActive = active;

        // Init runs only on activation, so Draw and DrawWindow depend on setActive(true) having
        // set inApp and the styles first.
        if (active)
        {
            this.Init();
        }
    }

    public int getDepth()
    {
        return this.depth;
    }

    public void setDepth(int depth)
    {
        this.depth = depth;
    }

    #endregion

    private void Init()
    {
        // Links each child rect to its parent before DrawWindow makes any GetRectAR call.
        this.dialogRect.parent = this.overlayRect;
        this.titleRect.parent = this.dialogRect;
        this.rowNameRect.parent = this.dialogRect;
        this.rowButtonRect.parent = this.dialogRect;
        this.closeButtonRect.parent = this.dialogRect;

        this.overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
        this.dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
        this.titleStyle = DialogManager.Instance.dialogSkin.FindStyle("PrimaryTextMedium");
        this.textStyle = DialogManager.Instance.dialogSkin.FindStyle("MiddleCenterText");

        // load the products from the store
        this.inApp = IAPSingleton.Instance.purchaseScript;
        // No new fetch starts while one is in progress; otherwise each activation calls Init
        // again.
        if (!this.inApp.FetchingProducts)
        {
            this.inApp.Init(false, false);
        }
    }

    public void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(this.getDialogId(), this.overlayRect.GetRectAR(), DrawWindow, string.Empty, this.overlayStyle);
    }

    private void DrawWindow(int id)
    {
        string currency = MenuManager.Instance.AppSettings.TicketCurrencyString;

        GUI.BeginGroup(this.dialogRect.GetRectAR(), string.Empty, this.dialogStyle);

        GUI.Label(this.titleRect.GetRectAR(), string.Format("get more {0}", currency.ToLower()), this.titleStyle);

        Rect nameRect = this.rowNameRect.GetRectAR();
        Rect buttonRect = this.rowButtonRect.GetRectAR();

        if (this.inApp.FetchingProducts)
        {
            GUI.Label(nameRect, "searching for products . . .", this.textStyle);
        }
        else if (this.inApp.products.Count == 0)
        {
            GUI.Label(nameRect, string.Format("No {0} available for purchase.\nCheck back soon!", currency), this.textStyle);
        }
        else
        {
            // A copy is sorted on every pass, cheapest first. A price that fails to parse counts
            // as 0, so "abc" sorts before "0.99".
            List<PurchaseItemData> products = new List<PurchaseItemData>(this.inApp.products);
            products.Sort(delegate(PurchaseItemData one, PurchaseItemData two) {
                float onePrice = 0;
                float twoPrice = 0;
                float.TryParse(one.Price, out onePrice);
                float.TryParse(two.Price, out twoPrice);
                return onePrice.CompareTo(twoPrice);
            });

            foreach (PurchaseItemData product in products)
            {
                GUI.Label(nameRect, product.Name, this.textStyle);

                // A PurchaseLimit of 0 means no limit here. With limit 1 and quantity 1, the row
                // shows a "purchased" button whose click does nothing, in place of the price.
                if (product.PurchaseLimit != 0 && product.Quantity >= product.PurchaseLimit)
                {
                    GUI.Button(buttonRect, "purchased");
                }
                else if (GUI.Button(buttonRect, "$" + product.Price))
                {
                    // The local hands the confirm callback this row's product, not the loop
                    // variable.
                    PurchaseItemData purchaseItem = product;
                    DialogManager.Instance.ShowConfirm(
                        delegate(Boolean ok) {
                            if (ok) {
                                this.inApp.PurchaseProduct(purchaseItem);
                            }
                        },
                        "In-App Purchase",
                        string.Format("Do you want to buy {0} for ${1}?", purchaseItem.Name, purchaseItem.Price));
                }

                // Moves both rects down by one row height for the next product.
                nameRect.y += nameRect.height;
                buttonRect.y += nameRect.height;
            }
        }

        if (GUI.Button(this.closeButtonRect.GetRectAR(), "close"))
        {
            this.setActive(false);
        }

        GUI.EndGroup();
    }

    #region IDialogRenderer implementation

    /// <summary>
    /// Ignores the data, because the dialog takes its content from the purchase script.
    /// </summary>
    public void showDialog(Dictionary<string, object> data)
    {
        //do nothing
    }

    #endregion
}
