/*
 * Launches a Player that enters this trigger. The player is snapped to this end and sent along its
 * up axis at Speed times its current speed. The teleported flag blocks another launch until the
 * player leaves.
 */
using UnityEngine;

public class AcceleratorEndScript : MonoBehaviour {
	
	public AcceleratorEndScript OtherEnd;
	public bool teleported = false;
	public bool IsEnterSide = false;
	
	public float Speed{get;set;}=2;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		GameObject thing = other.gameObject;
		
		if(thing.tag == "Player" && !(teleported))
		{
			thing.transform.position = gameObject.transform.position;					
			// At a speed of 5 with Speed 2, the player leaves at 10 units per second along this
			// end's up direction.
			thing.rigidbody.velocity = gameObject.transform.up * (thing.rigidbody.velocity.magnitude * Speed);
			teleported = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		GameObject thing = other.gameObject;
		
		if(thing.tag == "Player")
		{
			teleported = false;
		}
	}
}
