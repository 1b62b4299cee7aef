using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the actions of a GameObject by message name.
/// </summary>
public class MessageListener : MonoBehaviour
{
	private Dictionary<string, ListenerEvent> events = new Dictionary<string, ListenerEvent>();

	public void AddMessageAction(string message, ListenerAction action)
	{
		ListenerEvent listenerEvent;
		if (!events.TryGetValue(message, out listenerEvent))
		{
			listenerEvent = new ListenerEvent();
			events[message] = listenerEvent;
		}
		listenerEvent.action += action;
	}
}
