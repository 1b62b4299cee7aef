/*
 * Builds a teleporter from two spinning endpoint objects placed on opposite sides of this object
 * along its z-rotation, with eight line objects spaced between them. In editor mode the endpoints
 * and lines follow this object and are shown. In play mode, or whenever a DropBall exists, a ball
 * within 1 unit of either endpoint is moved to the other. Destroying this object destroys all ten
 * spawned objects.
 */
using UnityEngine;

public class Portals : MonoBehaviour {
	public GameObject go;
	public GameObject line;
	
	public GameObject[] lines = new GameObject[8];
	public int speed=5;
	public GameObject one;
	public GameObject two;
	public Vector3 point1;
	public Vector3 point2;
	public float scale;
	public bool recentlyported;
	
	public AudioSource source;
	
	// Use this for initialization
	void Start () {
		source = Camera.main.audio;
		source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
		// Distance from the centre to each endpoint; for example, localScale.z 1 gives 9 - 2 = 7,
		// so at z-rotation 0 point1 sits 7 units right and point2 7 units left.
		scale = (transform.localScale.z*9.0f)-2f;
		transform.gameObject.transform.position =  new Vector3(transform.gameObject.transform.position.x, transform.gameObject.transform.position.y,0f);
		one = Instantiate(go) as GameObject;
		two = Instantiate(go) as GameObject;
		lines[0] = Instantiate(line) as GameObject;
		lines[1] = Instantiate(line) as GameObject;
		lines[2] = Instantiate(line) as GameObject;
		lines[3] = Instantiate(line) as GameObject;
		lines[4] = Instantiate(line) as GameObject;
		lines[5] = Instantiate(line) as GameObject;
		lines[6] = Instantiate(line) as GameObject;
		lines[7] = Instantiate(line) as GameObject;
		// Rotation turns its object about z by speed every Update, so the second endpoint spins at
		// -5 per frame.
		two.GetComponent<Rotation>().speed = -5f;
		
		
		point1 = new Vector3(transform.position.x+Mathf.Cos(Mathf.PI*transform.eulerAngles.z/180f)*scale, transform.position.y+Mathf.Sin(Mathf.PI*transform.eulerAngles.z/180f)*scale, transform.position.z);
		point2 = new Vector3(transform.position.x-Mathf.Cos(Mathf.PI*transform.eulerAngles.z/180f)*scale, transform.position.y-Mathf.Sin(Mathf.PI*transform.eulerAngles.z/180f)*scale, transform.position.z);
		
		one.transform.position = point1;
		two.transform.position = point2;
	}
	
	// Update is called once per frame
	void Update () {
		
		scale = (transform.localScale.z*9.0f)-2f;
		// Editor mode is tested first, so it wins even when a DropBall exists.
		if(GameObject.Find("GameScene").GetComponent<InitToolbar>().isEditorMode()){
			point1 = new Vector3(transform.position.x+Mathf.Cos(Mathf.PI*transform.eulerAngles.z/180)*scale, transform.position.y+Mathf.Sin(Mathf.PI*transform.eulerAngles.z/180)*scale, transform.position.z);
			point2 = new Vector3(transform.position.x-Mathf.Cos(Mathf.PI*transform.eulerAngles.z/180)*scale, transform.position.y-Mathf.Sin(Mathf.PI*transform.eulerAngles.z/180)*scale, transform.position.z);
		
			one.transform.position = point1;
			two.transform.position = point2;
			rigidbody.velocity = new Vector3(0,0,0);
			rigidbody.detectCollisions =true;
			one.rigidbody.detectCollisions = true;
			two.rigidbody.detectCollisions = true;
			
			float i = 1;
			foreach (GameObject l in lines){
				l.transform.rotation = this.transform.rotation;
				// Since i runs from 1 to 8, the lines sit at 1/9 through 8/9 of the way between
				// the endpoints and never on one.
				l.transform.position = Vector3.Lerp(one.transform.position, two.transform.position, ((i)/(9)));
				if(l.renderer!=null){
					l.renderer.enabled = true;
				}
				i = i + 1;
			}
			i=1;
			if(renderer!=null){
				renderer.enabled = true;
			}
		} else if(GameObject.Find("GameScene").GetComponent<InitToolbar>().playMode || GameObject.Find("DropBall")!=null){
			// With collisions off, the ball passes through the portal, and teleporting relies only
			// on the distance checks below.
			rigidbody.detectCollisions =false;
			one.rigidbody.detectCollisions = false;
			two.rigidbody.detectCollisions = false;
			
			
			if(GameObject.Find("DropBall")!=null){
				if(!recentlyported){
					if(Vector3.Distance(one.transform.position, GameObject.Find("DropBall").transform.position)  < 1f){
						GameObject.Find("DropBall").transform.position = two.transform.position;
						recentlyported = true;
						SoundFX soundFXScript=gameObject.GetComponent<SoundFX>();
						if(source!=null && soundFXScript!=null && soundFXScript.soundFX!=null){
							source.PlayOneShot(soundFXScript.soundFX);
						}
					} else if(Vector3.Distance(two.transform.position, GameObject.Find("DropBall").transform.position)  < 1f){
						GameObject.Find("DropBall").transform.position = one.transform.position;
						recentlyported = true;
						SoundFX soundFXScript=gameObject.GetComponent<SoundFX>();
						if(source!=null && soundFXScript!=null && soundFXScript.soundFX!=null){
							source.PlayOneShot(soundFXScript.soundFX);
						}
					}
				} else{
					// The portal re-arms only once the ball is over 2 units from both endpoints;
					// this gap above the 1-unit trigger keeps a ball dropped on the exit from
					// being sent straight back.
					if(Vector3.Distance(one.transform.position, GameObject.Find("DropBall").transform.position) > 2f && Vector3.Distance(two.transform.position, GameObject.Find("DropBall").transform.position) > 2f){
						recentlyported = false;
					}
				}
			}
		} else {
			// Outside editor and play mode, the flag is cleared and the portal body and lines are
			// hidden, while the endpoints are left as they are.
			recentlyported = false;
			float i = 1;
			foreach (GameObject l in lines){
				if(l.renderer!=null){
					l.renderer.enabled = false;
				}
				i = i + 1;
			}
			i=1;
			if(renderer!=null){
				renderer.enabled = false;
			}
		}
	}
	
	void OnDestroy() {
		Destroy(one);
		Destroy(two);
		foreach (GameObject l in lines){
			Destroy(l);
		}
	}
}
