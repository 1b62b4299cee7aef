using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes a result of a platform call (lists and dictionaries included) to the log.
/// </summary>
public static class ResultLogger
{
	public static void logObject(object result)
	{
		StringBuilder builder = new StringBuilder();
		append(builder, result, 0);
		Debug.Log(builder.ToString());
	}

	private static void append(StringBuilder builder, object value, int indent)
	{
		string pad = new string(' ', indent * 2);
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string)
		{
			builder.Append(value);
		}
		else if (value is IDictionary)
		{
			builder.Append("{\n");
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				builder.Append(pad).Append("  ").Append(entry.Key).Append(": ");
				append(builder, entry.Value, indent + 1);
				builder.Append("\n");
			}
			builder.Append(pad).Append("}");
		}
		else if (value is IEnumerable)
		{
			builder.Append("[\n");
			foreach (object item in (IEnumerable)value)
			{
				builder.Append(pad).Append("  ");
				append(builder, item, indent + 1);
				builder.Append("\n");
			}
			builder.Append(pad).Append("]");
		}
		else
		{
			builder.Append(value);
		}
	}
}
