using UnityEngine;

/// <summary>
/// The last location the device reported, handed on to the device's location service (the Platform.Location stand-in).
/// </summary>
public class LocationContainer : MonoBehaviour {
	private static LocationContainer instance = null;

	public static LocationContainer Instance
	{
		get { return instance; }
	}

	public float LastLatitude
	{
		get { return Platform.Location.Latitude; }
	}

	public float LastLongitude
	{
		get { return Platform.Location.Longitude; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}
