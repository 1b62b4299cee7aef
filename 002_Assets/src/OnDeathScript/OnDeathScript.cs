using UnityEngine;
using System.Collections;

public class OnDeathScript : MonoBehaviour 
{
    public bool invulnerable = false;

	public GameObject deathEffectPrefab;
	public float deathEffectDuration;

    //sounds attributes
    public AudioClip soundClipDeath;
    
	//the source that acutally plays the sounds
	private AudioSource source;

	private GameObject deathEffect;
	private Transform head;
	private Transform body;
	private Transform feet;
	private Transform crown;

	// Use this for initialization
	void Start () 
	{
		deathEffect = null;

		head = null;
		body = null;
		feet = null;

		//getting the audio sources from the camera
		//Since we usually only have one camera, this is one of the easier ways to do this
		//if their more than one camera, add an argument to specify the camera game object name
        source = Camera.main.audio;
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The parts are hidden only once onPlayerDeath has spawned the effect. Children named
		// Head, Body, Feet and SpinningCrownTrigger must exist, or FindChild returns null and this
		// throws.
		if( deathEffect != null )
		{
			if( head == null )
			{
				head = this.transform.FindChild("Head");
				head.renderer.enabled = false;
			}

			if( body == null )
			{
				body = this.transform.FindChild("Body");
				body.renderer.enabled = false;
			}

			if( feet == null )
			{
				feet = this.transform.FindChild("Feet");
				feet.renderer.enabled = false;
			}

			if( crown == null )
			{
				crown = this.transform.FindChild("SpinningCrownTrigger");
				crown.collider.enabled = false;
			}

			// The hidden player follows the effect so the two stay together.
			this.transform.position = deathEffect.transform.position;
		}
	}
	
	void OnDeath()
	{
		// OnDeath ends play immediately, with no sound, effect or delay.
		if( this.gameObject.tag == "Player" ) 
		{
			//Stop Game
			GameObject.Find("GameScene").GetComponent<InitToolbar>().StopPlay(false);
			
			//recreate the player object.
			InitToolbar.Resurrect();
			
			//destroy this copy of the player object.
			cleanupObject();
		}
		else
		{
			//destroy the object to save memory
			cleanupObject();
		}
	}	
	
	//when you get hit in gameplay
	public void OnDeathGamePlay(){
		

		//if invulerable attribute was set in the inspector, the player will not die.
		if( !invulnerable )
		{
			// Players get a sound and a delayed restart; any other object is destroyed
			// immediately.
			if( this.gameObject.tag == "Player" ) 
			{
	            PlaySound();
				
				StartCoroutine(onPlayerDeath());
				
			}
			else
			{
				cleanupObject();
			}
		}
	}
	
	void OnWinner()
	{
		cleanupObject();
	}
	
	void cleanupObject()
	{
		//destroy the object to save memory
		Destroy(this.gameObject);
		Destroy(deathEffect);
	}
	
    void PlaySound()
    {
        if( source != null && soundClipDeath != null )
        {
            source.PlayOneShot(soundClipDeath);
        }
    }


	IEnumerator onPlayerDeath() 
	{
		// Turning off the collider first stops further hits while the effect plays.
		this.collider.enabled = false;

		// If the effect already exists, no second one is spawned.
		if( deathEffectPrefab != null && deathEffect == null )
			deathEffect = (GameObject) Instantiate(deathEffectPrefab, transform.position, transform.rotation);

		// The restart waits deathEffectDuration seconds so the effect can play.
		yield return new WaitForSeconds(deathEffectDuration);

		//Stop Game
		GameObject.Find("GameScene").GetComponent<InitToolbar>().StopPlay(false);
		
		//recreate the player object.
		InitToolbar.Resurrect();
			
		//destroy this copy of the player object.
		cleanupObject();
				
	}
	
}
