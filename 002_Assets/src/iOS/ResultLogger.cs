using UnityEngine;

/// <summary>
/// Writes a result of a platform call to the log.
/// </summary>
public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log(result);
	}
}
