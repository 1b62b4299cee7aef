/*
 * Holds a profile's ticket counters, points, rank and purchase items in serializable form. It is
 * built from the AppInfo response type, can be cast back to AppInfo, and offers filters over its
 * purchase items by type.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Valtelor;

[Serializable()]
[XmlRoot("ProfileInfo")]
public class AppInfoData {
	
	public double ticketsEarned;
	public double ticketsPurchased;
	public double ticketsUsed;
	public double ticketsAvailable;
	public double points;

    public List<PurchaseItemData> purchaseItems = new List<PurchaseItemData>();
    
    private string _rank;

    public AppInfoData()
    {
    }

    /// <summary>
    /// The purchase list is replaced only when the response carries an item list; otherwise it
    /// stays as the empty list created by the field initializer.
    /// </summary>
    public AppInfoData(AppInfo obj)
    {
        this.rank = obj.rank;
        this.ticketsAvailable = obj.ticketsAvailable;
        this.ticketsEarned = obj.ticketsEarned;
        this.ticketsPurchased = obj.ticketsPurchased;
        this.ticketsUsed = obj.ticketsUsed;
        this.points = obj.points;

        if (obj.purchaseItemListResponse != null && obj.purchaseItemListResponse.items != null)
        {
            this.purchaseItems.Clear();
            foreach (PurchaseItemResponse item in obj.purchaseItemListResponse.items)
            {
                this.purchaseItems.Add((PurchaseItemData)item);
            }
        }
    }

    /// <summary>
    /// Returns "unknown" whenever the stored rank is null or empty, so callers never get an empty
    /// rank.
    /// </summary>
    public string rank
    {
        get
        {
            if (!String.IsNullOrEmpty(this._rank))
                return this._rank;
            return "unknown";
        }
        set
        {
            this._rank = value;
        }
    }
    
    /// <summary>
    /// An item matches if its type equals any of the given types; calling with no types returns an
    /// empty list.
    /// </summary>
    public List<PurchaseItemData> GetPurchaseItemsByTypes(params PurchaseType[] types)
    {
        return this.purchaseItems.FindAll(
            delegate(PurchaseItemData obj) 
            {
                foreach (PurchaseType type in types)
                {
                    if(obj.PurchaseType == type)
                        return true;
                }
                return false;
            });
    }
        
    public List<PurchaseItemData> GetPurchaseItemsByType(PurchaseType type)
    {
        return this.purchaseItems.FindAll(
            delegate(PurchaseItemData obj) 
            {
                return obj.PurchaseType == type;
            });
    }

    /// <summary>
    /// The conversion back is done by the AppInfo constructor that takes this object.
    /// </summary>
    public static explicit operator AppInfo(AppInfoData obj)
    {
        return new AppInfo(obj);
    }

}
