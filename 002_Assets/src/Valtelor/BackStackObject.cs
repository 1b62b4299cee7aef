/*
 * Wraps a string-keyed dictionary of values behind typed getters that never throw on a missing or
 * mistyped entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

/// <summary>
/// The state a menu hands on: saved on the BackStack for going back to menuName, or passed forward to the next menu.
/// </summary>
public class BackStackObject
{
	public string menuName;

	private Dictionary<string, object> values;

	public BackStackObject()
	{
		values = new Dictionary<string, object>();
	}

	public BackStackObject(string menuName) : this()
	{
		this.menuName = menuName;
	}

	/// <summary>
	/// A null source gives an empty object. Otherwise the dictionary is copied, but the values in
	/// it are shared with the source.
	/// </summary>
	public BackStackObject(BackStackObject obj) : this()
	{
		if (obj != null)
		{
			menuName = obj.menuName;
			values = new Dictionary<string, object>(obj.values);
		}
	}

	public void add(string key, object value)
	{
		// Adding an existing key again replaces its value.
		values[key] = value;
	}

	public bool getBool(string key)
	{
		return get<bool>(key);
	}

	public string getString(string key)
	{
		return get<string>(key);
	}

	public Vector2 getVector2(string key)
	{
		return get<Vector2>(key);
	}

	public ConnectionGetResponse getConnectionGetResponse(string key)
	{
		return get<ConnectionGetResponse>(key);
	}

	public ProfileResponse getProfileResponse(string key)
	{
		return get<ProfileResponse>(key);
	}

	public ProfileInfoData getProfileInfoData(string key)
	{
		return get<ProfileInfoData>(key);
	}

	public List<ConnectionJacked> getConnectionJackedList(string key)
	{
		return get<List<ConnectionJacked>>(key);
	}

	private T get<T>(string key)
	{
		object value;
		// A missing key, or a value of another type, yields default(T). For example, after
		// add("x", 1), getBool("x") returns false and getString("x") returns null.
		if (values.TryGetValue(key, out value) && value is T)
		{
			return (T)value;
		}
		return default(T);
	}
}
