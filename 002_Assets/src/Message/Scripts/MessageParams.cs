using System.Collections.Generic;

/// <summary>
/// The parameters of a message, handed to the ListenerAction registered for its name.
/// </summary>
public class MessageParams
{
	private Dictionary<string, object> parameters = new Dictionary<string, object>();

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
