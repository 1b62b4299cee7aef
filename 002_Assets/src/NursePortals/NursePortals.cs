using UnityEngine;

// this script is for making the nursePortal able to evaluate in editor mode.
[ExecuteInEditMode]
public class NursePortals : MonoBehaviour 
{
    public GameObject go1Prefab;
    public GameObject go2Prefab;
    public GameObject line;
	public string PlayerName=string.Empty;
	
	public GameObject[] lines = new GameObject[8];
	public GameObject one;
	public GameObject two;
	

	public Vector3 point1;
	public Vector3 point2;


	
	public bool twoWayPortal;

	public float bias = .5f;
	public float scaleFactor = 9;
	public float scaleModifier = 2.0f;
	public int radiusOfEffect = 5;
	public bool recentlyported;
	public float scale;
    //variable for the sounds effects
    public AudioSource source;

	
	void Start() {

        source = Camera.main.audio;
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;

		// With localScale.x 1, scaleFactor 9 and scaleModifier 2, scale is 1*9-2 = 7, the distance
		// between the two portal ends.
		scale = (transform.localScale.x * scaleFactor) - scaleModifier;
		
		gameObject.transform.position= new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0); // fix to make sure that the scaling doesn't change the z value of the object
		one = Instantiate(go1Prefab) as GameObject;
		two = Instantiate(go2Prefab) as GameObject;
		
		lines[0] = Instantiate(line) as GameObject;
		lines[1] = Instantiate(line) as GameObject;
		lines[2] = Instantiate(line) as GameObject;
		lines[3] = Instantiate(line) as GameObject;
		lines[4] = Instantiate(line) as GameObject;
		lines[5] = Instantiate(line) as GameObject;
		lines[6] = Instantiate(line) as GameObject;
		lines[7] = Instantiate(line) as GameObject;

		// one and two must be instantiated before this point, because PlaceObjectsByBias writes to
		// their transforms.
		CalculateEndPoints();
		PlaceObjectsByBias();
	}
	
	void Update()
	{
		// Keeping bias in [0,1] stops either endpoint offset from going negative and crossing over
		// the centre.
		bias = Mathf.Clamp01(bias);


		scale = (transform.localScale.x * scaleFactor) - scaleModifier;//incase we want to scale the portal scaleModifier can modify amount
		
		//serializing player into here
		GameObject player = GameObject.Find(PlayerName);
		
		//put for Register/Play Purpose
		if(GameObject.Find("GameScene").GetComponent<InitToolbar>().isEditorMode ()){
			
			this.CalculateEndPoints();
			this.PlaceObjectsByBias();
			//making sure that the object is not moving
			this.rigidbody.velocity = new Vector3(0.0f ,0.0f ,0.0f);
			this.rigidbody.detectCollisions = true;
			one.rigidbody.detectCollisions = true;
			two.rigidbody.detectCollisions = true;
			
			// count runs from 1 to 8 over the eight lines, so each line sits at count/9 along the
			// span. That keeps them evenly spaced and strictly between the two ends.
			float count = 1f;
			foreach(GameObject l in lines)
			{
				
				l.transform.rotation = this.transform.rotation;
				l.transform.position = Vector3.Lerp(one.transform.position, two.transform.position, count/9f);
				
				//making objects appear in edit mode
				if(l.renderer != null)
				{
					l.renderer.enabled = true;
				}
				count++;
			}
			count = 1f;
			
			//making Objects appear in edit mode
			if(this.renderer != null)
			{
				this.renderer.enabled = true;
			}
		
		
		}else if(GameObject.Find("GameScene").GetComponent<InitToolbar>().playMode || player != null){
			//making sure that the object is not moving
			this.rigidbody.detectCollisions = false;
			one.rigidbody.detectCollisions = false;
			two.rigidbody.detectCollisions = false;
			
			if(player != null){
				if(!recentlyported){
					// recentlyported must be set when teleporting. The player lands exactly on the
					// other end, at distance 0, and would otherwise be sent straight back.
					if(Vector3.Distance(one.transform.position, player.transform.position) < radiusOfEffect )
					{
						player.transform.position = two.transform.position;
						this.recentlyported = true;

						//Getting the SoundFX 
						SoundFX soundComponent = this.gameObject.GetComponent<SoundFX>();
						
						//making sure that the player has choose a sound
						if( source != null && soundComponent != null && soundComponent.soundFX != null )
						{
							source.PlayOneShot(soundComponent.soundFX);
						}
					}
					else if(Vector3.Distance(two.transform.position, player.transform.position) < radiusOfEffect && twoWayPortal)
					{
						player.transform.position = one.transform.position;
						this.recentlyported = true;

						//Getting the SoundFX 
						SoundFX soundComponent = this.gameObject.GetComponent<SoundFX>();
						
						//making sure that the player has choose a sound
						if( source != null && soundComponent != null && soundComponent.soundFX != null )
						{
							source.PlayOneShot(soundComponent.soundFX);
						}
					}
				}
				else{
					// Re-arming needs the player more than radiusOfEffect + 2 from both ends. With
					// radius 5 that is 7 units, so an exit near the edge cannot flicker.
					if(Vector3.Distance(one.transform.position, player.transform.position) > radiusOfEffect + 2 &&
					   Vector3.Distance(two.transform.position, player.transform.position) > radiusOfEffect + 2 ){
						this.recentlyported = false;
					}
					
				}
			}
			
		
		
		}else{
			
			// Leaving play resets the flag so the portal is armed when play starts again.
			this.recentlyported = false;
			
			float count=1f;
			foreach(GameObject l in lines)
			{
				//making objects disappear in play mode
				if(l.renderer != null)
				{
					l.renderer.enabled = false;
				}
				count++;
			}
			count = 1f;
			
			//making Objects disappear in play mode
			if(this.renderer != null)
			{
				this.renderer.enabled = false;
			}
		
		}
		
	}
	
	void OnDestroy(){
		// The ends and line markers are created by this portal and removed with it.
		DestroyInAnyMode(one);
		DestroyInAnyMode(two);
		foreach(GameObject l in lines)
		{
			DestroyInAnyMode(l);
		}
	}

	private static void DestroyInAnyMode(GameObject g)
	{
		// Destroy is only allowed while playing; in edit mode the objects must go through
		// DestroyImmediate.
		if(Application.isPlaying) Destroy(g);
		else DestroyImmediate(g);
	}
	
	private void CalculateEndPoints()
	{
		// point1 lies scale*bias to the left and point2 scale*(1-bias) to the right, in local
		// rotation. With scale 7 and bias 0.25 that is 1.75 left and 5.25 right.
		point1 = transform.position + transform.rotation * ( Vector3.left * scale * bias);
		point2 = transform.position + transform.rotation * ( Vector3.right * scale * (1f -bias));
	}

	private void PlaceObjectsByBias()
	{
		one.transform.position = point1;
		two.transform.position = point2;
	}
}
