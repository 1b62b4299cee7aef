using UnityEngine;

public class OnCollision : MonoBehaviour {
	public Collision CollisionObj {get;set;}
	public bool InCollision {get;set;}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnCollisionEnter( Collision obj )
	{
		InCollision = true;
		CollisionObj = obj;
	}
	
	/// <summary>
	/// Only the latest contact is kept: any exit clears both, even if another collider still
	/// touches.
	/// </summary>
	void OnCollisionExit( Collision obj )
	{
		InCollision = false;
		CollisionObj = null;
	}
}
