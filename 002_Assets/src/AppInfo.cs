/*
 * Holds a profile's ticket counts, points and rank as the server sends them, and can be rebuilt
 * from the stored AppInfoData. The constructor copies each scalar field, then converts every
 * purchase item with its explicit cast into a PurchaseItemListResponse whose count always equals
 * the length of its array.
 */
using System;
using System.Collections.Generic;
using Valtelor;

// appInfo of a ProfileResponse, as the server sends it. AppInfoData is what the profile keeps.
[Serializable()]
public class AppInfo {
	
	public double ticketsEarned;
	public double ticketsPurchased;
	public double ticketsUsed;
	public double ticketsAvailable;
	public double points;
	public string rank;

    public PurchaseItemListResponse purchaseItemListResponse;

    public AppInfo()
    {
    }

    public AppInfo(AppInfoData obj)
    {
        this.rank = obj.rank;
        this.ticketsAvailable = obj.ticketsAvailable;
        this.ticketsEarned = obj.ticketsEarned;
        this.ticketsPurchased = obj.ticketsPurchased;
        this.ticketsUsed = obj.ticketsUsed;
        this.points = obj.points;

        List<PurchaseItemResponse> items = new List<PurchaseItemResponse>();
        // obj.purchaseItems must not be null here, and an empty list gives an empty array with
        // count 0.
        foreach (PurchaseItemData item in obj.purchaseItems)
        {
            items.Add((PurchaseItemResponse)item);
        }
        this.purchaseItemListResponse = new PurchaseItemListResponse();
        this.purchaseItemListResponse.items = items.ToArray();
        this.purchaseItemListResponse.count = items.Count;
    }
}
