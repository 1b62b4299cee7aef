using UnityEngine;

public class VolumeSettings : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		SetVolume ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Applies VolumeSFX only to the AudioSources active when called. Sources created later keep
	/// their own volume until this runs again.
	/// </summary>
	public static void SetVolume()
	{
		Object[] obj = GameObject.FindObjectsOfType (typeof(AudioSource));

		foreach (object _obj in obj) 
		{
			AudioSource _a = _obj as AudioSource;

			_a.volume = MenuManager.Instance.AppSettings.VolumeSFX;
		}
	}
}
