using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the actions of a GameObject by message name. A message arrives with SendMessage("ReceiveMessage", params)
/// and runs its actions at once (MessageMode.Immediate) or on the next Update (MessageMode.Update).
/// </summary>
public class MessageListener : MonoBehaviour
{
	public MessageMode mode = MessageMode.Immediate;

	private Dictionary<string, ListenerEvent> events = new Dictionary<string, ListenerEvent>();
	private List<MessageParams> pending = new List<MessageParams>();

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

	public void ReceiveMessage(MessageParams message)
	{
		if (mode == MessageMode.Immediate)
		{
			Dispatch(message);
		}
		else
		{
			pending.Add(message);
		}
	}

	void Update()
	{
		if (pending.Count == 0)
		{
			return;
		}
		List<MessageParams> messages = pending;
		pending = new List<MessageParams>();
		foreach (MessageParams message in messages)
		{
			Dispatch(message);
		}
	}

	private void Dispatch(MessageParams message)
	{
		ListenerEvent listenerEvent;
		if (message != null && events.TryGetValue(message.message, out listenerEvent))
		{
			listenerEvent.Do(message);
		}
	}
}
