/*
 * Describes a purchasable item with price, tickets, limits and assets, mostly as plain public
 * fields that XmlSerializer names after the fields themselves. The service action is stored as a
 * string and exposed as a ServiceAction enum through a property the serializer ignores.
 */
using Valtelor;
using System;
using System.Xml.Serialization;

[XmlRoot("PurchaseItemResponse")]
public class PurchaseItemResponse : DefaultGSONResponse
{
    public long id;

    public string gameType;

    public string name;

    public string description;

    public long tickets;

    public double price;

    public string purchaseType;

    public string purchaseCode;

    public long purchaseLimit;

    public long quantity;

    public AssetShortResponse image = null;

    [XmlElement("serviceAction", Type = typeof(System.String))]
    public string serviceAction;

    public AssetShortResponse coverAsset = null;

    public AssetShortResponse promoAsset = null;

    public bool giftable;

    public bool assetable;

    public PurchaseItemResponse() : base()
    {
    }

    public PurchaseItemResponse(PurchaseItemData obj)
    {
        if(obj != null)
        {
        }
    }

    public string getServicAction()
    {
        return returnEmptyStringIfNull(serviceAction);
    }
    
    /// <summary>
    /// XmlIgnore keeps this property out of the serialized data, so only the serviceAction string
    /// is stored.
    /// </summary>
    [XmlIgnore]
    public ServiceAction ServiceAction 
    {
        get
        {
            // A missing or empty action counts as ADD_TICKET.
            if (string.IsNullOrEmpty(serviceAction))
                return ServiceAction.ADD_TICKET;

            // Parsing ignores case, so "add_ticket" gives ADD_TICKET; a name that is not a member
            // throws ArgumentException.
            return (ServiceAction)Enum.Parse(typeof(ServiceAction), this.serviceAction, true);
        }
        set
        {
            serviceAction = value.ToString();
        }
    }

    public override void Save(string path)
    {
        Save<PurchaseItemResponse>(path);
    }

    public static new PurchaseItemResponse Load(string path)
    {
        return BaseGSONResponse.Load<PurchaseItemResponse>(path);
    }

    public static explicit operator PurchaseItemResponse (PurchaseItemData data)
    {
        PurchaseItemResponse resp = new PurchaseItemResponse(data);
        return resp;
    }
}
