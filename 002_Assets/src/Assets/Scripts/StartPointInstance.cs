using UnityEngine;

public class StartPointInstance : MonoBehaviour {

	private static StartPointInstance Instance;

	void Awake()
	{
	    // If there is an instance, and it's not me, delete it
	    if ( Instance != null && Instance != this ) 
		{ 
	        // Destroy the old so it doesn't collide with player
	        Destroy( Instance.gameObject ); 
		} 

	    Instance = this; 
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
