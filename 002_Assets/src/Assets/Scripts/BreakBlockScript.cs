using UnityEngine;

public class BreakBlockScript : MonoBehaviour {
	
	public GameObject dustPrefab;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision obj)
    {
		// Only the player breaks it. The block is hidden and made non-solid but stays in the
		// scene.
		if(obj.collider.gameObject.tag == "Player")
		{
			renderer.enabled = false;
			collider.enabled = false;
			Instantiate(dustPrefab, transform.position, transform.rotation);
		}
	}
}
