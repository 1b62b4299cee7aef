/*
 * Serializable ticket record whose type, actionType and action are held as enums and exposed to
 * XML as strings. The string setters parse case-sensitively, so reading XML or converting a
 * TicketResponse throws on a null or unrecognized name.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("TicketData")]
public class TicketData
{
	[XmlElement("id", typeof(int))]
	public int id;
	[XmlElement("accountId", typeof(int))]
	public int accountId;
	[XmlElement("objectId", typeof(int))]
	public int objectId;
	[XmlElement("type", typeof(string))]
	public string type
	{
		get
		{
			return ObjectType.ToString();
		}
		
		set
		{
			ObjectType = (TicketObjectType)Enum.Parse(typeof(TicketObjectType), value, false);
		}
	}
	[XmlIgnore]
	public TicketObjectType ObjectType { get; set; }
	[XmlElement("actionType", typeof(string))]
	public string actionType
	{
		get
		{
			return TicketActionType.ToString();
		}
		
		set
		{
			TicketActionType = (Valtelor.TicketActionType)Enum.Parse(typeof(Valtelor.TicketActionType), value, false);
		}
	}
	[XmlIgnore]
	public TicketActionType TicketActionType { get; set; }
	[XmlElement("count", typeof(long))]
	public long count;
	[XmlElement("action", typeof(string))]
	public string action {
		get {
			return Action.ToString();
		}

		set {
			Action = (ActionType)System.Enum.Parse (typeof(ActionType), value, false);
		}
	}
	[XmlIgnore]
	public ActionType Action { get; set; }
	
	/// <summary>
	/// Without this, Action would stay at the enum's zero value. ObjectType and TicketActionType
	/// still do.
	/// </summary>
	public TicketData ()
	{
		action = ActionType.DATA.ToString();
	}
	
	public TicketData (TicketResponse response)
	{
		if(response != null)
		{
			this.id = response.id;
			this.accountId = response.accountId;
			this.objectId = response.objectId;
			// These go through the parsing setters, so response.type and response.actionType must
			// exactly match member names.
			this.type = response.type;
			this.actionType = response.actionType;
			this.count = response.count;
		}
		// Applied after the null check, so a null response still yields action DATA.
		action = ActionType.DATA.ToString();
	}
	
	public static explicit operator TicketData(TicketResponse response)
	{
		TicketData ticketData = new TicketData(response);
		return ticketData;
	}
}
