using UnityEngine;

/// <summary>
/// A subclass of the Desctructable script which defines what happens to objects when they are destructed when the player uses the companion's destructable power.
/// </summary>
public class DestructableObject : Destructable
{
	public GameObject deathEffectPrefab;
	public AudioClip soundClip;
	private AudioSource source;
	
	// Use this for initialization
	void Start ()
	{
		// Shares the main camera's AudioSource, which must exist, and sets its volume from the SFX
		// setting.
		source = Camera.main.audio;
		source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	protected override void OnDestruct()
	{ 
		// The object is hidden and made non-solid rather than destroyed, so OnUnDestruct can
		// restore it.
		if(gameObject.renderer != null)
		{
			gameObject.renderer.enabled = false;
		}
		
		if(gameObject.collider != null)
		{
			gameObject.collider.enabled = false;
		}
		
		if(deathEffectPrefab != null)
		{
			float x = gameObject.transform.position.x;
			float y = gameObject.transform.position.y;
			// x and y follow the object, but depth is fixed at -5 whatever the object's own z is.
			Vector3 pos = new Vector3(x, y, -5.0f);
			GameObject deathEffect = Instantiate(deathEffectPrefab, pos, gameObject.transform.rotation) as GameObject;
			// Unity adds "(Clone)" to instantiated names; this removes that suffix.
			deathEffect.name = deathEffectPrefab.name;
		}
		PlaySound();
	}
	
	protected override void OnUnDestruct()
	{
		if(gameObject.renderer != null && !gameObject.renderer.enabled)
		{
			gameObject.renderer.enabled = true;
		}
		
		// Restarts AnimateEnemy from frame 0. Objects without a receiver ignore the message.
		gameObject.SendMessage("ResetAnimation",SendMessageOptions.DontRequireReceiver);
		
		if(gameObject.collider != null)
		{
			gameObject.collider.enabled = true;
		}
	}
	
	private void PlaySound()
	{
		//If we have a game object with an audio source, and we have a sound file to play
		if( source != null && soundClip != null)
		{
			source.PlayOneShot(soundClip);
		}
	}
}
