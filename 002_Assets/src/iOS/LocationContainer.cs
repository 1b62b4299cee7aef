using UnityEngine;

/// <summary>
/// The last location the device reported. No location service is available on this device, so it stays 0,0.
/// </summary>
public class LocationContainer : MonoBehaviour {
	private static LocationContainer instance = null;

	public static LocationContainer Instance
	{
		get { return instance; }
	}

	private float lastLatitude = 0f;
	private float lastLongitude = 0f;

	public float LastLatitude
	{
		get { return lastLatitude; }
	}

	public float LastLongitude
	{
		get { return lastLongitude; }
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
