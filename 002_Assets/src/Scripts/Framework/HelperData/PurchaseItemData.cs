/*
 * Serializable store item built from a PurchaseItemResponse. The plain fields are excluded from
 * XML, so XmlSerializer writes and reads the item through its public read/write properties and the
 * three AssetData members instead. The Name, GameType, Description, PurchaseCode and purchaseType
 * setters reject null or empty strings with ArgumentNullException. The constructor enforces the
 * same rule for name, description and purchase type while assigning the other fields directly.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("PurchaseItemData")]
public class PurchaseItemData
{
	[XmlIgnore]
	public string name;
	[XmlIgnore]
	public int id;
	[XmlIgnore]
	public string gameType;
	[XmlIgnore]
	public string description;
	[XmlIgnore]
	public int tickets;
	[XmlIgnore]
	public string price;
	[XmlIgnore]
	public string purchaseCode;
	[XmlIgnore]
	public int purchaseLimit;
	[XmlIgnore]
	public int quantity;
	[XmlIgnore]
	public ServiceAction serviceAction;
	[XmlIgnore]
	public bool giftable;
	[XmlIgnore]
	public bool assetable;
	/// <summary>
	/// Initialized so a default-constructed item never has null assets. The response constructor
	/// keeps this by substituting a new AssetData for each null source.
	/// </summary>
	public AssetData coverAsset = new AssetData();
	public AssetData promoAsset = new AssetData();
	public AssetData image = new AssetData();
	
	public PurchaseItemData ()
	{
	}
	
	public PurchaseItemData (PurchaseItemResponse obj)
	{
		if(obj != null)
		{
			// The constructor writes fields directly, so gameType and purchaseCode may end up null
			// or empty even though their property setters forbid it.
			this.id = (int)obj.id;
			if(string.IsNullOrEmpty(obj.name))
				throw new ArgumentNullException("PurchaseItemResponse.name", "This parameter cannot be null or empty.");
			this.name = obj.name;
			this.gameType = obj.gameType;
			if(string.IsNullOrEmpty(obj.description))
				throw new ArgumentNullException("PurchaseItemResponse.description", "This parameter cannot be null or empty.");
			this.description = obj.description;
			this.tickets = (int)obj.tickets;
			// A price of 0 becomes string.Empty rather than "0". A nonzero price such as 5 becomes
			// "5" through ToString.
			if(obj.price != 0){
				this.price = obj.price.ToString();
			} else {
				this.price = string.Empty;
			}
			if(string.IsNullOrEmpty(obj.purchaseType))
				throw new ArgumentNullException("PurchaseItemResponse.purchaseType", "This parameter cannot be null or empty.");
			// This goes through the purchaseType setter, which parses the string into the
			// PurchaseType enum case-sensitively. An unknown name throws ArgumentException.
			this.purchaseType = obj.purchaseType;
			this.purchaseCode = obj.purchaseCode;
			if(string.IsNullOrEmpty(obj.purchaseType))
				throw new ArgumentNullException("PurchaseItemResponse.purchaseType", "This parameter cannot be null or empty.");
			this.purchaseType = obj.purchaseType;
			this.purchaseLimit = (int)obj.purchaseLimit;
			this.quantity = (int)obj.quantity;
			this.serviceAction = obj.ServiceAction;
			this.giftable = obj.giftable;
			this.assetable = obj.assetable;
			if(obj.image != null){
				this.image = (AssetData)obj.image;
			} else {
				this.image = new AssetData();
			}
			if(obj.coverAsset != null){
				this.coverAsset = (AssetData)obj.coverAsset;
			} else {
				this.coverAsset = new AssetData();
			}
			if(obj.promoAsset != null){
				this.promoAsset = (AssetData)obj.promoAsset;
			} else {
				this.promoAsset = new AssetData();
			}
		}
	}
	
	public int Id
	{
		get
		{
			return this.id;
		}
		
		set
		{
			this.id = value;
		}
	}
	
	/// <summary>
	/// Deserialization calls these setters, so XML holding an empty name, game type, description or
	/// purchase code fails with ArgumentNullException.
	/// </summary>
	public string Name
	{
		get
		{
			return this.name;
		}
		
		set
		{
			if(string.IsNullOrEmpty(value))
				throw new ArgumentNullException("PurchaseItemData.Name", "This parameter cannot be null or empty.");
			this.name = value;
		}
	}
	
	public string GameType
	{
		get
		{
			return this.gameType;
		}
		
		set
		{
			if(string.IsNullOrEmpty(value))
				throw new ArgumentNullException("PurchaseItemData.GameType", "This parameter cannot be null or empty.");
			this.gameType = value;
		}
	}

	public string Description
	{
		get
		{
			return this.description;
		}
		
		set
		{
			if(string.IsNullOrEmpty(value))
				throw new ArgumentNullException("PurchaseItemData.Description", "This parameter cannot be null or empty.");
			this.description = value;
		}
	}

	public int Tickets
	{
		get
		{
			return this.tickets;
		}
		
		set
		{
			this.tickets = value;
		}
	}

	public string Price
	{
		get
		{
			return this.price;
		}
		
		// Null becomes string.Empty, matching what the constructor stores for a zero price.
		set
		{
			if(value == null)
				value = string.Empty;
			this.price = value;
		}
	}

	public string PurchaseCode
	{
		get
		{
			return this.purchaseCode;
		}
		
		set
		{
			if(string.IsNullOrEmpty(value))
				throw new ArgumentNullException("PurchaseItemData.PurchaseCode", "This parameter cannot be null or empty.");
			this.purchaseCode = value;
		}
	}

	/// <summary>
	/// String view of PurchaseType used by the constructor. It is excluded from XML because
	/// PurchaseType itself is serialized.
	/// </summary>
	[XmlIgnore]
	public string purchaseType
	{
		get
		{
			return PurchaseType.ToString();
		}
		
		set
		{
			if(string.IsNullOrEmpty(value))
				throw new ArgumentNullException("PurchaseItemData.purchaseType", "This parameter cannot be null or empty.");
			PurchaseType = (Valtelor.PurchaseType)Enum.Parse(typeof(Valtelor.PurchaseType), value);
		}
	}
	/// <summary>
	/// Holds the enum's zero value until a string is parsed in through purchaseType.
	/// </summary>
	public PurchaseType PurchaseType { get; set; }

	public int PurchaseLimit
	{
		get
		{
			return this.purchaseLimit;
		}
		
		set
		{
			this.purchaseLimit = value;
		}
	} 

	public int Quantity
	{
		get
		{
			return this.quantity;
		}
		
		set
		{
			this.quantity = value;
		}
	} 

	public static explicit operator PurchaseItemData(PurchaseItemResponse obj)
	{
		return new PurchaseItemData(obj);
	}
}
