using UnityEngine;

public class OnBounce : MonoBehaviour {
	
	public  AudioClip soundClipBoundary;
	public  AudioClip soundClipObject;
	
	//the source that acutally plays the sounds
	private AudioSource source;
	
	// Use this for initialization
	void Start () {
		//getting the audio sources from the camera
		//Since we usually only have one camera, this is one of the easier ways to do this
		//if their more than one camera, add an argument to specify the camera game object name
		source = Camera.main.audio;
        // Needs a main camera with an AudioSource. The volume is read from the settings only once,
        // at start.
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnCollisionEnter(Collision obj)
	{
		// Colliders whose name starts with "Zone" count as boundaries; everything else plays the
		// object clip.
		if (obj.gameObject.name.StartsWith("Zone"))
		{
			PlaySound(soundClipBoundary);
		}
		else
		{
			PlaySound(soundClipObject);
		}
	}	
	
	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.name.StartsWith("Zone"))
		{
			PlaySound(soundClipBoundary);
		}
		else
		{
			PlaySound(soundClipObject);
		}
	}	
	
	/// <summary>
	/// A missing source or clip means no sound and no error.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (source != null && clip != null)
		{
			source.PlayOneShot(clip);
		}
	}
}
