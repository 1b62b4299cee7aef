/*
 * Copies a server message response into a serializable object. A null response gives an instance
 * with default values, so the explicit cast never returns null.
 */
using System;
using Valtelor;

[Serializable]
public class MessageData
{
	public int code;
	public string action;
	public string message;
	public string ids;
	public string updateValue;

	public MessageData ()
	{
	}

	public MessageData (MessageResponse response)
	{
		if(response != null){
			this.code = response.code;
			this.action = response.action;
			this.message = response.message;
			this.ids = response.ids;
			if(response.updateValue != null){
				this.updateValue = response.updateValue;
			}
		}
	}

	public static explicit operator MessageData (MessageResponse response)
	{
		MessageData messageData = new MessageData(response);
		return messageData;
	}
}
