using System.Collections.Generic;

/// <summary>
/// A named message and its parameters, handed to the ListenerAction registered for that name.
/// </summary>
public class MessageParams
{
	public string message;

	private Dictionary<string, object> parameters = new Dictionary<string, object>();

	public MessageParams(string message)
	{
		this.message = message;
	}

	public void SetParameter(string key, object value)
	{
		parameters[key] = value;
	}

	public T GetParameter<T>(string key)
	{
		object value;
		if (parameters.TryGetValue(key, out value) && value is T)
		{
			return (T)value;
		}
		return default(T);
	}
}
